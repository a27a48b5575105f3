/*
 * A settings dialog with three tabs: system paths and the service address, display options, and
 * the web proxy. Every tab reads from and writes to the shared SystemConfigure instance. Selecting
 * a tab, either by the user or through SelectedIndex, fills that page's controls from the
 * configuration via DisplayProperty. OK runs SaveModify for the selected tab only, then persists
 * with SaveConfigure and closes, so edits made on other tabs are dropped. The proxy properties
 * wrap check boxes and text boxes, and their setters also enable or disable dependent group boxes,
 * so UseHttpProxy must be set before the other proxy setters, which do nothing while it is false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.WebService;
using TeldeNix.VoyageDistance.Configure.Systems;


namespace TeldeNix.VoyageDistance.Controls
{
    public partial class Options : Form
    {
        /// <summary>
        /// Tab index recorded when OK succeeds; it stays 0 until then and is exposed read-only
        /// through ModifyIndex.
        /// </summary>
        int _modifyIndex;
        /// <summary>
        /// Write-only; any value outside 1..TabCount-1 falls back to tab 0, so with three tabs both
        /// 3 and -5 select the system tab. DisplayProperty is called directly because TabControl
        /// raises SelectedIndexChanged only when the index actually changes, and the page must be
        /// filled even when it does not.
        /// </summary>
        public int SelectedIndex
        {
            set
            {                
                optionsTabPage.SelectedIndex = (value > 0 && value < optionsTabPage.TabCount) ? value : 0;
                DisplayProperty(optionsTabPage.SelectedIndex);
            }
        }

        public int ModifyIndex
        {
            get
            {
                return _modifyIndex;
            }
        }

        /// <summary>
        /// Registry "host:port" proxy string filled by ReadRegisterProxy; ProxyAddress and
        /// ProxyPort parse it when the IE setting is on, and while it is null they yield "".
        /// </summary>
        string _proxyServer = null;
        bool _proxyEnable = false;
        /// <summary>
        /// Backing field for ChangeLanguage, set only when the display tab is saved.
        /// </summary>
        bool _changeLanguage = false;
        /// <summary>
        /// Shared configuration object; values written here are visible to the rest of the program
        /// at once but reach storage only when okButton_Click calls SaveConfigure.
        /// </summary>
        SystemConfigure sysConf = SystemConfigure.Instance();

       
        /// <summary>
        /// The stored URL includes the "/client_conf.cfg" suffix, and the getter strips it for
        /// display. The setter stores the value as given, so callers must pass the full URL with
        /// the suffix, as SaveModify does.
        /// </summary>
        private string WebServices
        {
            get
            {
                return sysConf.ServicesUrl.Replace("/client_conf.cfg", "");
            }
            set
            {
                sysConf.ServicesUrl = value;
            }
        }

        #region web proxy
        /// <summary>
        /// Setting this also enables or disables the whole proxy group, including the IE and
        /// credential controls.
        /// </summary>
        public bool UseHttpProxy
        {
            get
            {
                return useHttpProxyCheckBox.Checked;
            }
            set
            {
                useHttpProxyCheckBox.Checked = value;
                httpProxyGroupBox.Enabled = value;
            }
        }

        /// <summary>
        /// The setter is ignored unless UseHttpProxy is already true. When it applies, the manual
        /// address group is disabled and CheckUser is set to the opposite value, so choosing the IE
        /// setting also unchecks and disables credentials.
        /// </summary>
        public bool UseIEProxySetting
        {
            get
            {
                return useIEProxyCheckBox.Checked;
            }
            set
            {
                if(UseHttpProxy)
                {
                    useIEProxyCheckBox.Checked = value;
                    proxyGroupBox.Enabled = (!value);
                    CheckUser = !value;
                }
            }
        }

        /// <summary>
        /// Gets the trimmed manual text, or the part of the registry string before the first colon
        /// when the IE setting is checked; GetIP can throw for a registry value without a dot.
        /// </summary>
        public string ProxyAddress
        {
            get
            {
                if (!UseIEProxySetting)
                {
                    return _address.Text.Trim();
                }
                else
                {
                    return GetIP(_proxyServer);
                }
            }
            set
            {
                _address.Text = value;
            }
        }

        /// <summary>
        /// Mirrors ProxyAddress: trimmed manual text, or the part after the first colon of the
        /// registry string, which throws if either the dot or the colon is absent.
        /// </summary>
        public string ProxyPort
        {
            get
            {
                if (!UseIEProxySetting)
                {
                    return _port.Text.Trim();
                }
                else
                {
                    return GetPort(_proxyServer);
                }              
            }
            set
            {
                _port.Text = value;
            }
        }

        /// <summary>
        /// Like UseIEProxySetting, the setter does nothing while UseHttpProxy is false; otherwise
        /// it syncs the check box and the credentials group.
        /// </summary>
        public bool CheckUser
        {
            get
            {
                return userCheckBox.Checked;
            }
            set
            {
                if (UseHttpProxy)
                {
                    userCheckBox.Checked = value;
                    userCheckGroupBox.Enabled = value;
                }
            }
        }

        /// <summary>
        /// The three credential getters return "" whenever CheckUser is false, whatever the text
        /// boxes hold, so stale text is never reported.
        /// </summary>
        public string ProxyUser
        {
            get
            {
                if (!CheckUser)
                {
                    return "";
                }
                else
                {
                    return _name.Text.Trim();
                }                
            }
            set
            {
                _name.Text = value;
            }
        }

        public string ProxyPassword
        {
            get
            {
                if (!CheckUser)
                {
                    return "";
                }
                else
                {
                    return _password.Text.Trim();
                }
            }
            set
            {
                _password.Text = value;
            }
        }

        public string ProxyRegion
        {
            get
            {
                if (!CheckUser)
                {
                    return "";
                }
                else
                {
                    return _region.Text.Trim();
                }
            }
            set
            {
                _region.Text = value;
            }
        }
        #endregion


        public Options()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Reloads only the proxy page from the saved configuration. Order matters: UseHttpProxy
        /// comes first, because the later setters are no-ops while it is false. CheckUser comes
        /// after UseIEProxySetting, so the saved value overrides the one UseIEProxySetting forced.
        /// For example, saved IE=true and CheckUser=true first clears and then sets it again.
        /// </summary>
        public void Reset()
        {
            HttpProxy proxy = sysConf.Proxy;

            UseHttpProxy = proxy.UseHttpProxy;
            UseIEProxySetting = proxy.UseIEProxySetting;
            ProxyAddress = proxy.ProxyAddress;
            ProxyPort = proxy.ProxyPort;
            CheckUser = proxy.CheckUser;
            ProxyUser = proxy.ProxyUser;
            ProxyPassword = proxy.ProxyPassword;
            ProxyRegion = proxy.ProxyRegion;
        }

        /// <summary>
        /// Routes the click through the property so the credentials group's enabled state follows
        /// the box; the box already holds this value, so no second event fires.
        /// </summary>
        private void userCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckUser = userCheckBox.Checked;
        }

        private void useIEProxyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UseIEProxySetting = useIEProxyCheckBox.Checked;           
        }

        /// <summary>
        /// Reads the current user's Internet Settings registry key: the ProxyEnable value, where 0
        /// means off and anything else on, and the ProxyServer string into _proxyServer.
        /// </summary>
        private void ReadRegisterProxy()
        {
            Microsoft.Win32.RegistryKey MyReg = Microsoft.Win32.Registry.CurrentUser;
            string RegKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
            Microsoft.Win32.RegistryKey Key = MyReg.OpenSubKey(RegKey, true);
            int ProxyEnable = (int)Key.GetValue("ProxyEnable");
            if (ProxyEnable == 0)
            {
                _proxyEnable = false;
            }
            else
            {
                _proxyEnable = true;
            }
            _proxyServer = (string)Key.GetValue("ProxyServer");
        }

        /// <summary>
        /// Null or empty gives "". A string without any dot throws. Otherwise returns the text
        /// before the first colon, e.g. "a.b:80" gives "a.b", and "a.b" with no port gives "a.b".
        /// </summary>
        private string GetIP(string server)
        {
            if (string.IsNullOrEmpty(server))
            {
                return "";
            }

            if (server.IndexOf('.') == -1)
            {
                throw new Exception("The format of proxy server ip address error!");
            }

            string[] ipport = server.Split(':');
            return ipport[0];
        }

        /// <summary>
        /// Null or empty gives "". The string must contain both a dot and a colon or it throws.
        /// Returns the second colon-separated part, e.g. "a.b:80" gives "80".
        /// </summary>
        private string GetPort(string server)
        {
            if (string.IsNullOrEmpty(server))
            {
                return "";
            }

            if (server.IndexOf('.') == -1)
            {
                throw new Exception("The format of proxy server ip address error!");
            }

            if (server.IndexOf(':') == -1)
            {
                throw new Exception("The format of proxy server ip address error, no port!");
            }

            string[] ipport = server.Split(':');
            return ipport[1];
        }

        private void useHttpProxyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UseHttpProxy = useHttpProxyCheckBox.Checked;
        }

        /// <summary>
        /// Validates only a manual proxy; when the proxy is off or the IE setting is used it
        /// returns true. An empty address or port shows a tip and fails. A port that int.Parse
        /// rejects, such as "8o" or a value beyond the int range, clears the port box and fails
        /// without a tip.
        /// </summary>
        private bool CheckProxyServer()
        {
            if (UseHttpProxy && !UseIEProxySetting)
            {
                if (this.ProxyAddress == "")
                {
                    MessageShowDlg dlg = MessageShowDlg.Instance();
                    dlg.ShowTip(Constants.TIP_ProxyServerEmpty);
                    return false;
                }

                if (ProxyPort == "")
                {
                    MessageShowDlg dlg = MessageShowDlg.Instance();
                    dlg.ShowTip(Constants.TIP_ProxyPortEmpty);
                    return false;
                }
                try
                {
                    int port = int.Parse(this.ProxyPort);                    
                }
                catch
                {
                    _port.Text = "";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// On a failed save the dialog stays open with the user's input. On success the index is
        /// recorded before closing so callers can read ModifyIndex afterwards.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (this.SaveModify(optionsTabPage.SelectedIndex))
            {
                _modifyIndex = optionsTabPage.SelectedIndex;
                sysConf.SaveConfigure();               
                this.DialogResult = DialogResult.OK;
                this.Close();
            }            
        }

        private void bypassproxyonlocalCheckBox_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a temporary HttpProxy from the current fields and tests it without touching
        /// sysConf. With the IE setting on, address and port are not copied and are left at the
        /// HttpProxy defaults. The test counts as passed only when NetworkStatusTest returns null;
        /// any exception counts as failure.
        /// </summary>
        private void testButton_Click(object sender, EventArgs e)
        {
            if (!CheckProxyServer())
            {
                return;
            }
           
            HttpProxy proxy = new HttpProxy();
            WSRequestProxy request = WSRequestProxy.Instance();

            if(UseHttpProxy)
            {
                proxy.UseHttpProxy = true;

                proxy.UseIEProxySetting = UseIEProxySetting;
                if(!UseIEProxySetting)
                {
                    proxy.ProxyAddress = ProxyAddress;
                    proxy.ProxyPort = ProxyPort;
                }
            
                if(CheckUser)
                {
                    proxy.CheckUser = true;
                    proxy.ProxyUser = this.ProxyUser;
                    proxy.ProxyPassword = this.ProxyPassword;
                    proxy.ProxyRegion = this.ProxyRegion;
                }
                else
                {
                    proxy.CheckUser = false;
                }
            }
            else
            {
                proxy.UseHttpProxy = false;
            }

            bool ret = false;
            try
            {
                object err = request.NetworkStatusTest(proxy);
                if (err == null)
                {
                    ret = true;
                }
            }
            catch
            {
                ret = false;
            }

            if (ret)
            {
                MessageShowDlg.Instance().ShowTip(Constants.TIP_Success);
            }
            else
            {
                MessageShowDlg.Instance().ShowTip(Constants.TIP_Failure);
            }

        }

        /// <summary>
        /// Cancel writes nothing, because only SaveModify, reached through OK, changes sysConf.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Switching tabs reloads the newly shown page from the configuration, so unsaved edits on
        /// a page are lost when the user returns to it.
        /// </summary>
        private void optionsTabPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayProperty(optionsTabPage.SelectedIndex);
        }

        /// <summary>
        /// Fills the controls of tab idx from sysConf. Unknown indexes do nothing.
        /// </summary>
        private void DisplayProperty(int idx)
        {           
            switch (idx)
            {
                case 0:
                    {
                        downDirTextBox.Text = sysConf.LocalPath;
                        serviceTextBox.Text = WebServices;
                    
                    }
                    break;
                case 1:
                    {
                       

                        // The language-to-index mapping (zh_CHS 0, zh_CHT 1, en_US 2) must match
                        // both the combo box item order and SaveModify; any other language leaves
                        // the previous selection.
                        if (sysConf.CurrLanguage == Constants.LANGUAGE.en_US)
                        {
                            LanguageComboBox.SelectedIndex = 2;
                        }
                        else if (sysConf.CurrLanguage == Constants.LANGUAGE.zh_CHS)
                        {
                            LanguageComboBox.SelectedIndex = 0;                            
                        }
                        else if (sysConf.CurrLanguage == Constants.LANGUAGE.zh_CHT)
                        {
                            LanguageComboBox.SelectedIndex = 1;
                        }

                        // The stored indexes are used directly and must be -1 or fit the two items
                        // each combo box holds, or setting SelectedIndex throws.
                        disUnitComboBox.SelectedIndex = sysConf.LongIdx;
                        timUnitComboBox.SelectedIndex = sysConf.TimeIdx;
                        // The flags are stored as strings, and only "1" counts as checked.
                        graticuleCheckBox.Checked = (sysConf.DisGraticule == "1" ? true : false);
                        portsCheckBox.Checked = (sysConf.DisPort == "1" ? true : false);
                    }
                    break;
                case 2:
                    {
                        // Same field order as Reset, for the same reason: UseHttpProxy must be set
                        // before the setters that depend on it.
                        HttpProxy proxy = sysConf.Proxy;

                        this.UseHttpProxy = proxy.UseHttpProxy;
                        this.UseIEProxySetting = proxy.UseIEProxySetting;
                        this.ProxyAddress = proxy.ProxyAddress;
                        this.ProxyPort = proxy.ProxyPort;
                        this.CheckUser = proxy.CheckUser;
                        this.ProxyUser = proxy.ProxyUser;
                        this.ProxyPassword = proxy.ProxyPassword;
                        this.ProxyRegion = proxy.ProxyRegion;

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the controls of tab idx to sysConf and returns false when the input is rejected,
        /// which keeps the dialog open.
        /// </summary>
        private bool SaveModify(int idx)
        {
            bool ret = true;
            switch (idx)
            {
                case 0:
                    {
                        /// 数据文件目录修改
                        string localpath = downDirTextBox.Text;
                        // An emptied box keeps the saved folder.
                        if (localpath.Trim() == "")
                        {
                            // The folder is created when missing, and LocalPath is stored before
                            // the service check below, so it stays updated in sysConf even if that
                            // check fails.
                            localpath = sysConf.LocalPath;
                        }
                        if (!System.IO.Directory.Exists(localpath))
                        {
                            //创建目录
                            System.IO.Directory.CreateDirectory(localpath);                            
                        }
                        sysConf.LocalPath = localpath;

                        string oldService = "";
                        // The suffix is re-added so the comparison matches the stored form;
                        // unchanged text skips the network check.
                        string changedService = serviceTextBox.Text + "/client_conf.cfg";
                        if (changedService != sysConf.ServicesUrl)
                        {
                            WSRequestProxy req = WSRequestProxy.Instance();
                            try
                            {
                                oldService = sysConf.ServicesUrl;
                                // ServicesUrl is switched before Init because Init is expected to
                                // read the new address; a false result or an exception restores
                                // the old URL and shows a tip.
                                sysConf.ServicesUrl = changedService;
                                if (req.Init())
                                {
                                    WebServices = changedService;
                                }
                                else
                                {
                                    ret = false;
                                }
                            }
                            catch
                            {
                                ret = false;
                            }

                            if (!ret)
                            {
                                sysConf.ServicesUrl = oldService;
                                MessageShowDlg msgdlg = MessageShowDlg.Instance();
                                msgdlg.ShowTip(Constants.TIP_ServiceNotExist);
                            }
                        }

                        
                    }
                    break;
                case 1:
                    {
                        //changed language?
                      
                        if (LanguageComboBox.SelectedIndex == 0)
                        {
                            // ChangeLanguage becomes true only when the chosen language differs
                            // from the current one; with no selection (-1), both the language and
                            // the flag keep their values.
                            this.ChangeLanguage = sysConf.CurrLanguage != Constants.LANGUAGE.zh_CHS;
                            sysConf.CurrLanguage = Constants.LANGUAGE.zh_CHS;
                        }
                        else if (LanguageComboBox.SelectedIndex == 1)
                        {
                            this.ChangeLanguage = sysConf.CurrLanguage != Constants.LANGUAGE.zh_CHT;
                            sysConf.CurrLanguage = Constants.LANGUAGE.zh_CHT;
                        }
                        else if (LanguageComboBox.SelectedIndex == 2)
                        { 
                            this.ChangeLanguage = sysConf.CurrLanguage != Constants.LANGUAGE.en_US;
                            sysConf.CurrLanguage = Constants.LANGUAGE.en_US;
                        }

                        /// length
                        sysConf.LongIdx = disUnitComboBox.SelectedIndex;
                        // Units are saved as combo indexes and the check boxes as "1" or "0", the
                        // forms DisplayProperty reads back.
                        sysConf.TimeIdx = timUnitComboBox.SelectedIndex;
                        sysConf.DisGraticule = graticuleCheckBox.Checked ? "1" : "0";
                        sysConf.DisPort = portsCheckBox.Checked ? "1" : "0";
                    
                    }
                    break;
                case 2:
                    {
                        // For the proxy tab the save step only runs CheckProxyServer, and its
                        // result decides whether the dialog closes.
                        if (!this.CheckProxyServer())
                        {
                            ret = false;
                        }
                        
                    }
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Public so the caller can read it after the dialog closes; it is recomputed each time the
        /// display tab is saved.
        /// </summary>
        public bool ChangeLanguage
        {
            get 
            { 
                return _changeLanguage; 
            }
            set 
            { 
                _changeLanguage = value; 
            }
        }

        /// <summary>
        /// Fills wssDirTextBox, while updateDirBrowseButton fills downDirTextBox; both use the same
        /// folder picker.
        /// </summary>
        private void depositDirBrowseButton_Click(object sender, EventArgs e)
        {
            wssDirTextBox.Text = this.BrowseDirectory(wssDirTextBox.Text);
        }
        private void updateDirBrowseButton_Click(object sender, EventArgs e)
        {
            downDirTextBox.Text = this.BrowseDirectory(downDirTextBox.Text);
        }

        /// <summary>
        /// Opens a folder picker rooted at My Computer, with new-folder creation allowed. It
        /// returns the chosen path on OK, otherwise his unchanged, so cancelling keeps the box's
        /// current text.
        /// </summary>
        private string BrowseDirectory(string his)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.RootFolder = Environment.SpecialFolder.MyComputer;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.SelectedPath;
            }
            return his;
        }
    }
}
