/*
 * Shows whether a newer release is available and downloads it, using one BackgroundWorker for two
 * phases that the _checkingUpdate flag selects. CheckUpdate raises the flag and starts the worker.
 * DoWork asks UpdateManager to check, ProgressChanged records whether a release exists, and
 * RunWorkerCompleted either shows the new release's readme or hides the dialog. The Download
 * button reruns the worker with the flag cleared, so DoWork downloads the listed files and
 * ProgressChanged counts them. After a full download the user may restart through the parent form,
 * and InvalidateButton derives the button states after every step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Drawing;

using TeldeNix.Utilities;
using TeldeNix.Utilities.Update;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.WebService;

namespace TeldeNix.VoyageDistance.Controls.Update
{
    /// <summary>
    /// A single shared dialog, reached through Instance(); a user close hides it rather than
    /// disposing it.
    /// </summary>
    public class LiveUpdateDlg : Form
    {
        private IContainer components;
        private PictureBox pictureBox1;
        private Label productLlabel;
        private Label versionLabel;
        private Button laterButton;
        private Button downButton;
        private BackgroundWorker downloadBackgroundWorker;
        private List<string> _infoList = new List<string>();
        private Label progressLabel;
        private TextBox updateInfoRichTextBox;
        /// <summary>
        /// Once true, CheckUpdate only shows the dialog, and the Download button restarts the
        /// application instead of downloading.
        /// </summary>
        private bool _completeDown;
        /// <summary>
        /// True from the start of CheckUpdate until its completion handler runs; DoWork,
        /// ProgressChanged and RunWorkerCompleted branch on it to tell the check phase from the
        /// download phase.
        /// </summary>
        private bool _checkingUpdate;
        private bool _existNewRelease;
        /// <summary>
        /// When true, the check neither shows the dialog nor shows the no-new-release tip.
        /// </summary>
        private bool _isBackGrounWork;
        private int _totalCount;
        /// <summary>
        /// Also indexes _updateInfo.Files in ProgressChanged, so each download progress report must
        /// match the next file in list order.
        /// </summary>
        private int _downloadCount;
        /// <summary>
        /// Stays null until the first download phase, when DoWork creates it on the worker thread.
        /// </summary>
        private ProductInfo _updateInfo;

        private MainForm _parent;
        private static LiveUpdateDlg _updateDlg;

        private LiveUpdateDlg()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LiveUpdateDlg));
            this.pictureBox1 = new PictureBox();
            this.productLlabel = new Label();
            this.versionLabel = new Label();
            this.laterButton = new Button();
            this.downButton = new Button();
            this.downloadBackgroundWorker = new BackgroundWorker();
            this.progressLabel = new Label();
            this.updateInfoRichTextBox = new TextBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // productLlabel
            // 
            resources.ApplyResources(this.productLlabel, "productLlabel");
            this.productLlabel.Name = "productLlabel";
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            // 
            // laterButton
            // 
            resources.ApplyResources(this.laterButton, "laterButton");
            this.laterButton.Name = "laterButton";
            this.laterButton.UseVisualStyleBackColor = true;
            this.laterButton.Click += new EventHandler(this.hideButton_Click);
            // 
            // downButton
            // 
            resources.ApplyResources(this.downButton, "downButton");
            this.downButton.Name = "downButton";
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new EventHandler(this.downButton_Click);
            // 
            // downloadBackgroundWorker
            // 
            this.downloadBackgroundWorker.WorkerReportsProgress = true;
            this.downloadBackgroundWorker.WorkerSupportsCancellation = true;
            this.downloadBackgroundWorker.DoWork += new DoWorkEventHandler(this.downloadBackgroundWorker_DoWork);
            this.downloadBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.downloadBackgroundWorker_RunWorkerCompleted);
            this.downloadBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.downloadBackgroundWorker_ProgressChanged);
            // 
            // progressLabel
            // 
            resources.ApplyResources(this.progressLabel, "progressLabel");
            this.progressLabel.Name = "progressLabel";
            // 
            // updateInfoRichTextBox
            // 
            this.updateInfoRichTextBox.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.updateInfoRichTextBox, "updateInfoRichTextBox");
            this.updateInfoRichTextBox.Name = "updateInfoRichTextBox";
            this.updateInfoRichTextBox.ReadOnly = true;
            this.updateInfoRichTextBox.TabStop = false;
            // 
            // LiveUpdateDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ActiveCaptionText;
            this.Controls.Add(this.updateInfoRichTextBox);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.laterButton);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.productLlabel);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "LiveUpdateDlg";
            this.FormClosed += new FormClosedEventHandler(this.LiveUpdateDlg_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.LiveUpdateDlg_FormClosing);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Creates the form on the first call and returns that same form on every later call.
        /// </summary>
        public static LiveUpdateDlg Instance()
        {
            if (_updateDlg == null)
            {
                _updateDlg = new LiveUpdateDlg();
            }

            return _updateDlg;
        }

        /// <summary>
        /// When backgroud is true the dialog stays hidden unless it is already visible, so the
        /// check can run silently.
        /// </summary>
        public void CheckUpdate(bool backgroud)
        {
            if (CompleteDown )
            {
                Show();
                return;
            }

            _isBackGrounWork = backgroud;

            // A check or download is already running, so no second run starts; a foreground
            // request only brings the dialog up.
            if (IsRunning)
            {
                if (!_isBackGrounWork)
                {
                    Show();
                }

                InvalidateButton();

                return;
            }

            if (!backgroud &&
                !this.Visible)
            {
                Show();
            }

            // This is set before the worker starts so IsRunning is already true. That covers the
            // gap until RunWorkerAsync and keeps the buttons disabled. An earlier check's answer
            // does not count for this one.
            _checkingUpdate = true;
            _existNewRelease = false;

            SystemConfigure config = SystemConfigure.Instance();
             
            try
            {
                // Shows the installed product and version from the local release file in black; if
                // that file cannot be loaded the check is abandoned and the flag cleared so
                // IsRunning is false again.
                UpdateVersion(Constants.RELEASE_FILE, false);
            }
            catch (Exception)
            {
                MessageShowDlg dlg = MessageShowDlg.Instance();
                dlg.ShowTip(Constants.TIP_UPUnenableUpdate);
                _checkingUpdate = false;
                return;
            }

            // With _existNewRelease false both buttons are disabled during the check.
            InvalidateButton();

            updateInfoRichTextBox.Text = config.ResConf.GetString(Constants.S_CheckingUpdate);
            downloadBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Clears the counters, labels and file list and detaches the worker from UpdateManager; it
        /// needs _updateInfo to be set, which happens only in the download phase.
        /// </summary>
        private void Reset()
        {
            UpdateManager manager = UpdateManager.Instance();
            manager.BgWorker = null;
            TotalCount = 0;
            DownloadCount = 0;
            productLlabel.Text = "";
            versionLabel.Text = "";
            _updateInfo.Files.Clear();
            updateInfoRichTextBox.Text = "";
        }

        /// <summary>
        /// The order of the tests matters: no release or a running worker disables both buttons, a
        /// finished download turns Download into exit-and-update with Later disabled, and otherwise
        /// both are enabled. Button texts are set after SwitchLanguage has applied the current
        /// language.
        /// </summary>
        private void InvalidateButton()
        {
            SwitchLanguage();
            ResourcesConfigure res = SystemConfigure.Instance().ResConf;

            if (!_existNewRelease)
            {
                laterButton.Enabled = false;
                downButton.Enabled = false;
                return;
            }

            if (IsRunning)
            {
                laterButton.Enabled = false;
                downButton.Enabled = false;
                return;
            }

            downButton.Enabled = true;

            if (CompleteDown)
            {
                laterButton.Enabled = false;
                downButton.Text = res.GetString(Constants.S_ExistAndUpdate);
                return;
            }

            laterButton.Enabled = true;
            downButton.Text = res.GetString(Constants.S_Download);
        }

        /// <summary>
        /// Runs on the worker thread and hands this worker to UpdateManager before either phase
        /// starts.
        /// </summary>
        private void downloadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SystemConfigure config = SystemConfigure.Instance();
            UpdateManager manager = UpdateManager.Instance();
            manager.BgWorker = downloadBackgroundWorker;            

            if (_checkingUpdate)
            {
                try
                {
                    // The local path must exist before the check writes the release, readme and
                    // update files there.
                    if (!Directory.Exists(config.LocalPath))
                    {
                        Directory.CreateDirectory(config.LocalPath);
                    }

                    // The update address comes from the service's client_conf.cfg, read by Init.
                    if (config.OnlineUrl == null)
                    {
                        WSRequestProxy.Instance().Init();
                    }

                    // Errors during the check are swallowed. Completion then finds no new release,
                    // as _existNewRelease was cleared when the check started.
                    manager.CheckUpdate(
                        config.OnlineUrl,
                        config.LocalPath,
                        Constants.RELEASE_FILE,
                        Constants.README_FILE,
                        Constants.UPDATE_FILE,
                        Constants.CONF_PATH,
                        config.Proxy);
                }                
                catch (WebException )
                {
                }
                catch (Exception )
                {
                }                               
            }
            else
            {
                // Download phase: the file list comes from the update file in the local path, and
                // TotalCount is set first so the progress label has its denominator.
                string updateFilePath = Path.Combine(config.LocalPath, Constants.UPDATE_FILE);                                
                _updateInfo = new ProductInfo();
                _updateInfo.Load(updateFilePath);                
                TotalCount = _updateInfo.Files.Count;
                // The bool result is read in RunWorkerCompleted as the success of the download.
                e.Result = manager.OnlineUpdate(
                    config.LocalPath,
                    config.OnlineUrl,
                    config.Proxy,
                    _updateInfo);
            }                       
        }

        /// <summary>
        /// Runs on the UI thread. In the check phase a percentage of 0 means no new release and any
        /// other value means one exists; the last report decides.
        /// </summary>
        private void downloadBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {   
            if (_checkingUpdate)
            {   
                if (e.ProgressPercentage == 0)
                {
                    _existNewRelease = false;
                    return;
                }
                
                _existNewRelease = true;
                
                return;
            }

            if (_updateInfo == null)
            {
                return;
            }

            // Each download report stands for the next file. With 3 files, the second report shows
            // the name of Files[1] and sets the label to "2/3".
            updateInfoRichTextBox.Text +=
                string.Format("\r\nDownloading {0} ...", _updateInfo.Files[DownloadCount].FileName);
            DownloadCount++;
            progressLabel.Text = string.Format("{0}/{1}", DownloadCount, TotalCount);
        }

        private void downloadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SystemConfigure config = SystemConfigure.Instance();

            if (_checkingUpdate)
            {
                _checkingUpdate = false;

                if (_existNewRelease)
                {
                    // True makes the labels red and fills them from the release file just fetched,
                    // not the installed one.
                    UpdateVersion(Path.Combine(config.LocalPath, Constants.RELEASE_FILE), true);

                    // The readme follows a localized heading; a read failure is shown in a message
                    // box and the dialog stays open.
                    string readme = Path.Combine(config.LocalPath, Constants.README_FILE);
                    StreamReader sr = null;
                    try
                    {
                        sr = new StreamReader(readme);
                        updateInfoRichTextBox.Text = config.ResConf.GetString(Constants.S_NewReleaseExist) +
                                                     "\r\n\r\n\r\n";
                        updateInfoRichTextBox.Text += sr.ReadToEnd();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        if (sr != null)
                        {
                            sr.Close();
                        }
                        sr = null;
                    }
                }
                else
                {
                    // No new release: only a foreground check shows the tip, and the dialog hides
                    // either way.
                    if (!_isBackGrounWork)
                    {
                        MessageShowDlg.Instance().ShowTip(Constants.TIP_NoNewRelease);
                    }
                    this.Hide();
                }
            }
            else
            {
                // The download counts as complete only when every file was reported and fetched.
                // After a failed file or an exception in DoWork CompleteDown stays false and the
                // dialog stays as it is, with Download to try again.
                if (e.Error == null && (bool)e.Result && TotalCount == DownloadCount)
                {
                    CompleteDown = true;

                    string info = config.ResConf.GetString(Constants.S_RestartToUpdateNowOrNot);
                    string tip = "";
                    MsgDesResourceProvider.Instance().GetMessageName(Constants.S_Tip, out tip);
                    // Yes restarts into the update only when a parent form is set. Otherwise the
                    // dialog just hides, and the Download button later offers the same restart.
                    if (MessageShowDlg.Instance().ShowTip(info, tip, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                            Parent1 != null)
                    {
                        Parent1.ExitAndUpdate();
                    }
                    this.Hide();
                }                
            }
            // Runs after both phases so the buttons match the new flags.
            InvalidateButton();
        }

        public bool CompleteDown
        {
            get { return _completeDown; }
            set { _completeDown = value; }
        }

        public bool ExistNewRelease
        {
            get { return _existNewRelease; }
        }

        public bool IsRunning
        {
            // Includes the flag, so the check counts as running from the moment CheckUpdate raises
            // it, before the worker is busy.
            get { return _checkingUpdate || downloadBackgroundWorker.IsBusy; }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set { _totalCount = value; }
        }

        public int DownloadCount
        {
            get { return _downloadCount; }
            set { _downloadCount = value; }
        }

        public string Product
        {
            set { productLlabel.Text = value; }
        }

        public string Version
        {
            set { versionLabel.Text = value; }
        }

        /// <summary>
        /// While the worker is busy the button asks it to cancel. Otherwise, with a known new
        /// release, it restarts into the update if the download is complete, or starts the download
        /// phase; _checkingUpdate is already false then because the check completion cleared it.
        /// </summary>
        private void downButton_Click(object sender, EventArgs e)
        {
            if (!downloadBackgroundWorker.IsBusy)
            {
                if (_existNewRelease)
                {
                    if (CompleteDown)
                    {
                        Parent1.ExitAndUpdate();
                    }
                    else
                    {
                        updateInfoRichTextBox.Text = "Begin download new release.";
                        // Restarting at 0 makes the progress reports index the file list from its
                        // first entry.
                        DownloadCount = 0;
                        downloadBackgroundWorker.RunWorkerAsync();
                    }
                }
            }
            else
            {
                downloadBackgroundWorker.CancelAsync();
            }
            InvalidateButton();
        }

        private void hideButton_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void LiveUpdateDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing would dispose the shared instance and its worker. Hiding keeps both, so
            // Instance() can show it again. An application exit or a shutdown closes it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// The main form, set by the caller; its ExitAndUpdate performs the restart into the
        /// downloaded release.
        /// </summary>
        public MainForm Parent1
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Loads a ProductInfo from relfile and formats the version, so version 2.1 with build 305
        /// reads "2.1 Build(305)". Red marks a new release and black the installed one; a load
        /// failure is passed on to the caller.
        /// </summary>
        private void UpdateVersion(string relfile, bool newrel)
        {
            ProductInfo rel = new ProductInfo();
            try
            {
                rel.Load(relfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            Product = rel.ProductName;
            Version = string.Format("{0} Build({1})", rel.ProductVersion, rel.ProductBuild);

            if (newrel)
            {
                productLlabel.ForeColor = Color.Red;
                versionLabel.ForeColor = Color.Red;
            }
            else
            {
                productLlabel.ForeColor = Color.Black;
                versionLabel.ForeColor = Color.Black;
            }
        }

        private void LiveUpdateDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Applies the configured language to this form's resources.
        /// </summary>
        public void SwitchLanguage()
        {
            SystemConfigure cfgSys = SystemConfigure.Instance();
            LocaleUtil.SetLang(cfgSys.Language, this, typeof(LiveUpdateDlg));
        }
    }
}
