/*
 * Holds HTTP proxy settings and moves them between an XML settings document and the Windows
 * registry. Two flags drive the rest: turning UseHttpProxy off also turns UseIEProxySetting off,
 * and turning UseIEProxySetting on pulls the enable flag, bypass flag, address and port from the
 * current user's Internet Settings key, writing the backing fields directly. Read loads the values
 * from proxy nodes, Save writes each value back to the same paths, and CreateNode adds an empty
 * proxy element with one child per value. Flags are stored as "1" and "0".
 */
using System;

namespace TeldeNix.Utilities
{
    /// <summary>
    /// 代理配置信息
    /// </summary>
    public class HttpProxy
    {
        #region 变量定义

        /// <summary>
        /// 是否使用代理
        /// </summary>
        private bool _useHttpProxy = false;

        /// <summary>
        /// The setter acts only on a change. Switching off cascades to UseIEProxySetting, while
        /// switching on leaves that flag as it is.
        /// </summary>
        public bool UseHttpProxy
        {
            get { return _useHttpProxy; }
            set 
            {
                if (_useHttpProxy != value)
                {
                    _useHttpProxy = value;
                    if (!value)     //如果不使用代理，那么使用ie代理设置变量也为false
                        this.UseIEProxySetting = value;
                }
            }
        }

        /// <summary>
        /// 使用ie代理设置
        /// </summary>
        private bool _useIEProxySetting = false;      

        /// <summary>
        /// 使用ie代理设置
        /// </summary>
        public bool UseIEProxySetting
        {
            get
            {
                return _useIEProxySetting;
            }
            set
            {
                // The registry is read only on a false-to-true change, so setting true again does
                // not refresh the values; set false first to re-read them.
                if (_useIEProxySetting != value)
                {
                    _useIEProxySetting = value;
                    if (value)      //读取IE代理设置
                    {
                        // This may overwrite UseHttpProxy, BypassProxyOnLocal, ProxyAddress and
                        // ProxyPort with the registry values, replacing anything set earlier.
                        ReadRegisterProxy();
                    }
                }
            }
        }

        /// <summary>
        /// 忽略代理服务器，对于本地地址
        /// </summary>
        private bool _bypassProxyOnLocal = false;

        public bool BypassProxyOnLocal
        {
            get { return _bypassProxyOnLocal; }
            set { _bypassProxyOnLocal = value; }
        }

        /// <summary>
        /// 代理服务器IP地址
        /// </summary>
        private string _proxyAddress;

        public string ProxyAddress
        {
            get { return _proxyAddress; }
            set { _proxyAddress = value; }
        }

        /// <summary>
        /// 代理端口
        /// </summary>
        private string _proxyPort;

        public string ProxyPort
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        /// <summary>
        /// 是否需要认证
        /// </summary>
        private bool _checkUser;

        public bool CheckUser
        {
            get { return _checkUser; }
            set { _checkUser = value; }
        }

        /// <summary>
        /// 代理用户名
        /// </summary>
        private string _proxyUser;

        public string ProxyUser
        {
            get { return _proxyUser; }
            set { _proxyUser = value; }
        }

        /// <summary>
        /// 代理用户密码
        /// </summary>
        private string _proxyPassword;

        public string ProxyPassword
        {
            get { return _proxyPassword; }
            set { _proxyPassword = value; }
        }

        /// <summary>
        /// 代理域
        /// </summary>
        private string _proxyRegion;

        public string ProxyRegion
        {
            get { return _proxyRegion; }
            set { _proxyRegion = value; }
        }

        #endregion

        #region IE代理设置的相关函数
        /// <summary>
        /// 读取IE代理设置到本地变量
        /// </summary>
        private void ReadRegisterProxy()
        {
            Microsoft.Win32.RegistryKey subregkey;       //注册表操作函数
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            string SubKeyName = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";        //IE中属性的注册表key名  

            subregkey = regkey.OpenSubKey(SubKeyName, true);        //取注册表key对象
            if (subregkey == null)      //no proxy settings (as under Mono): no proxy, as ProxyEnable 0
            {
                // Assigned to the field, not the property, so UseIEProxySetting stays on even
                // though no proxy is used.
                _useHttpProxy = false;
                return;
            }

            // A missing ProxyEnable value is treated as 0, meaning disabled.
            int proxyEnable = (int)subregkey.GetValue("ProxyEnable", 0);

            if (proxyEnable == 0)
                _useHttpProxy = false;
            else
                _useHttpProxy = true;

            string server = (string)subregkey.GetValue("ProxyServer");
            string overrideString = (string)subregkey.GetValue("ProxyOverride");
            // Local addresses bypass the proxy only when the override list contains the <local>
            // token.
            _bypassProxyOnLocal = (overrideString != null && overrideString.IndexOf("<local>") != -1) ? true : false;
            // Address and port keep their previous values when no ProxyServer value is present.
            SetIPPort(server, ref _proxyAddress, ref _proxyPort);
        }

        /// <summary>
        /// Splits a proxy server string into host and port. Given "http=a.b:8080;https=c.d:443" it
        /// picks the http= entry, drops the prefix, and yields ip "a.b" and port "8080". A single
        /// "host:port" is used whole, because IndexOf('=') is -1 and the substring starts at 0.
        /// </summary>
        private void SetIPPort(string server, ref string ip, ref string port)
        {
            if (string.IsNullOrEmpty(server))
                return;
            string[] entries = server.Split(';');       //"host:port", or per protocol "http=host:port;https=host:port"
            // Without an http= entry the first entry is used, whatever protocol it names.
            server = Array.Find(entries, e => e.StartsWith("http=")) ?? entries[0];
            server = server.Substring(server.IndexOf('=') + 1);
            // The host must contain a dot and the string a colon. Otherwise an exception ends the
            // registry read.
            if (server.IndexOf('.') == -1)
            {
                throw new Exception("The format of proxy server ip address error!");
            }
            if (server.IndexOf(':') == -1)
            {
                throw new Exception("The format of proxy server ip address error, no port!");
            }
            // Only the first two colon-separated parts are kept; anything after a second colon is
            // ignored.
            string[] ss = (server.Split(':'));
            ip = ss[0];
            port = ss[1];
        }
        #endregion

        #region 工具方法
        public void Read(XmlUtil xmlUtil)
        {
            // UseHttpProxy must be set before UseIEProxySetting. A value of "0" switches the IE
            // setting off through the cascade, and an IE value of "1" then re-reads the registry,
            // which may override the enable flag just loaded. Any value other than "1" reads as
            // false.
            UseHttpProxy = 
                (xmlUtil.GetXmlNodeValue("//proxy/proxyenable") == "1") ? true : false;
            UseIEProxySetting =
                (xmlUtil.GetXmlNodeValue("//proxy/useieproxysetting") == "1") ? true : false;

            // With the IE setting on, address, port and bypass flag come from the registry read
            // instead, and the stored credentials and region are not loaded.
            if (!UseIEProxySetting)
            {
                ProxyAddress = xmlUtil.GetXmlNodeValue("//proxy/proxyaddress");
                ProxyPort = xmlUtil.GetXmlNodeValue("//proxy/proxyport");
                CheckUser = (xmlUtil.GetXmlNodeValue("//proxy/checkuser") == "1") ? true : false;
                ProxyUser = xmlUtil.GetXmlNodeValue("//proxy/proxyuser");
                ProxyPassword = xmlUtil.GetXmlNodeValue("//proxy/proxypassword");
                ProxyRegion = xmlUtil.GetXmlNodeValue("//proxy/proxyregion");
                BypassProxyOnLocal =
                    (xmlUtil.GetXmlNodeValue("//proxy/bypassproxyonlocal") == "1") ? true : false;
            }
        }

        /// <summary>
        /// Appends a fresh proxy element. The [last()] path makes each child land in that new
        /// element even when earlier proxy elements exist.
        /// </summary>
        public void CreateNode(XmlUtil xmlUtil)
        {
            xmlUtil.AddParentNode("proxy");
            xmlUtil.AddChildNode("//proxy[last()]", "proxyenable");
            xmlUtil.AddChildNode("//proxy[last()]", "useieproxysetting");
            xmlUtil.AddChildNode("//proxy[last()]", "proxyaddress");
            xmlUtil.AddChildNode("//proxy[last()]", "proxyport");
            xmlUtil.AddChildNode("//proxy[last()]", "checkuser");
            xmlUtil.AddChildNode("//proxy[last()]", "proxyuser");
            xmlUtil.AddChildNode("//proxy[last()]", "proxypassword");
            xmlUtil.AddChildNode("//proxy[last()]", "proxyregion");
            xmlUtil.AddChildNode("//proxy[last()]", "bypassproxyonlocal");
        }

        /// <summary>
        /// Writes to the same paths Read reads, so a Save followed by a Read restores the same
        /// values, apart from those the registry supplies.
        /// </summary>
        public void Save(XmlUtil xmlUtil)
        {
            xmlUtil.SetXmlNodeValue("//proxy/proxyenable", (UseHttpProxy) ? "1" : "0");
            xmlUtil.SetXmlNodeValue("//proxy/useieproxysetting", (UseIEProxySetting) ? "1" : "0");
            xmlUtil.SetXmlNodeValue("//proxy/proxyaddress", ProxyAddress);
            xmlUtil.SetXmlNodeValue("//proxy/proxyport", ProxyPort);
            xmlUtil.SetXmlNodeValue("//proxy/checkuser", (CheckUser) ? "1" : "0");
            xmlUtil.SetXmlNodeValue("//proxy/proxyuser", ProxyUser);
            xmlUtil.SetXmlNodeValue("//proxy/proxypassword", ProxyPassword);
            xmlUtil.SetXmlNodeValue("//proxy/proxyregion", ProxyRegion);
            xmlUtil.SetXmlNodeValue("//proxy/bypassproxyonlocal", (BypassProxyOnLocal) ? "1" : "0");
        }
        #endregion
    }
}
