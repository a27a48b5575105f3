namespace TeldeNix.VoyageDistance.Controls
{
    partial class Options
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.optionsTabPage = new System.Windows.Forms.TabControl();
            this.systemTabPage = new System.Windows.Forms.TabPage();
            this.serviceTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.depositDirBrowseButton = new System.Windows.Forms.Button();
            this.wssDirTextBox = new System.Windows.Forms.TextBox();
            this.wwsLabel = new System.Windows.Forms.Label();
            this.downDirTextBox = new System.Windows.Forms.TextBox();
            this.updateDirBrowseButton = new System.Windows.Forms.Button();
            this.downLabel = new System.Windows.Forms.Label();
            this.displayTabPage = new System.Windows.Forms.TabPage();
            this.LanguageComboBox = new System.Windows.Forms.ComboBox();
            this.languageLabel = new System.Windows.Forms.Label();
            this.portNamesCheckBox = new System.Windows.Forms.CheckBox();
            this.portsCheckBox = new System.Windows.Forms.CheckBox();
            this.graticuleCheckBox = new System.Windows.Forms.CheckBox();
            this.timUnitComboBox = new System.Windows.Forms.ComboBox();
            this.timeUnitLabel = new System.Windows.Forms.Label();
            this.disUnitComboBox = new System.Windows.Forms.ComboBox();
            this.disUnitLabel = new System.Windows.Forms.Label();
            this.webProxyTabPage = new System.Windows.Forms.TabPage();
            this.testButton = new System.Windows.Forms.Button();
            this.httpProxyGroupBox = new System.Windows.Forms.GroupBox();
            this.useIEProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.proxyGroupBox = new System.Windows.Forms.GroupBox();
            this._port = new System.Windows.Forms.TextBox();
            this._address = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.userCheckBox = new System.Windows.Forms.CheckBox();
            this.userCheckGroupBox = new System.Windows.Forms.GroupBox();
            this._region = new System.Windows.Forms.TextBox();
            this._password = new System.Windows.Forms.TextBox();
            this._name = new System.Windows.Forms.TextBox();
            this.regionLabel = new System.Windows.Forms.Label();
            this.pwdLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.useHttpProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.optionsTabPage.SuspendLayout();
            this.systemTabPage.SuspendLayout();
            this.displayTabPage.SuspendLayout();
            this.webProxyTabPage.SuspendLayout();
            this.httpProxyGroupBox.SuspendLayout();
            this.proxyGroupBox.SuspendLayout();
            this.userCheckGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionsTabPage
            // 
            this.optionsTabPage.AccessibleDescription = null;
            this.optionsTabPage.AccessibleName = null;
            resources.ApplyResources(this.optionsTabPage, "optionsTabPage");
            this.optionsTabPage.BackgroundImage = null;
            this.optionsTabPage.Controls.Add(this.systemTabPage);
            this.optionsTabPage.Controls.Add(this.displayTabPage);
            this.optionsTabPage.Controls.Add(this.webProxyTabPage);
            this.optionsTabPage.Font = null;
            this.optionsTabPage.Name = "optionsTabPage";
            this.optionsTabPage.SelectedIndex = 0;
            this.optionsTabPage.SelectedIndexChanged += new System.EventHandler(this.optionsTabPage_SelectedIndexChanged);
            // 
            // systemTabPage
            // 
            this.systemTabPage.AccessibleDescription = null;
            this.systemTabPage.AccessibleName = null;
            resources.ApplyResources(this.systemTabPage, "systemTabPage");
            this.systemTabPage.BackColor = System.Drawing.SystemColors.HighlightText;
            this.systemTabPage.BackgroundImage = null;
            this.systemTabPage.Controls.Add(this.serviceTextBox);
            this.systemTabPage.Controls.Add(this.label1);
            this.systemTabPage.Controls.Add(this.depositDirBrowseButton);
            this.systemTabPage.Controls.Add(this.wssDirTextBox);
            this.systemTabPage.Controls.Add(this.wwsLabel);
            this.systemTabPage.Controls.Add(this.downDirTextBox);
            this.systemTabPage.Controls.Add(this.updateDirBrowseButton);
            this.systemTabPage.Controls.Add(this.downLabel);
            this.systemTabPage.Font = null;
            this.systemTabPage.Name = "systemTabPage";
            this.systemTabPage.UseVisualStyleBackColor = true;
            // 
            // serviceTextBox
            // 
            this.serviceTextBox.AccessibleDescription = null;
            this.serviceTextBox.AccessibleName = null;
            resources.ApplyResources(this.serviceTextBox, "serviceTextBox");
            this.serviceTextBox.BackgroundImage = null;
            this.serviceTextBox.Font = null;
            this.serviceTextBox.Name = "serviceTextBox";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // depositDirBrowseButton
            // 
            this.depositDirBrowseButton.AccessibleDescription = null;
            this.depositDirBrowseButton.AccessibleName = null;
            resources.ApplyResources(this.depositDirBrowseButton, "depositDirBrowseButton");
            this.depositDirBrowseButton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.depositDirBrowseButton.Font = null;
            this.depositDirBrowseButton.Name = "depositDirBrowseButton";
            this.depositDirBrowseButton.UseVisualStyleBackColor = true;
            this.depositDirBrowseButton.Click += new System.EventHandler(this.depositDirBrowseButton_Click);
            // 
            // wssDirTextBox
            // 
            this.wssDirTextBox.AccessibleDescription = null;
            this.wssDirTextBox.AccessibleName = null;
            resources.ApplyResources(this.wssDirTextBox, "wssDirTextBox");
            this.wssDirTextBox.BackgroundImage = null;
            this.wssDirTextBox.Font = null;
            this.wssDirTextBox.Name = "wssDirTextBox";
            // 
            // wwsLabel
            // 
            this.wwsLabel.AccessibleDescription = null;
            this.wwsLabel.AccessibleName = null;
            resources.ApplyResources(this.wwsLabel, "wwsLabel");
            this.wwsLabel.Font = null;
            this.wwsLabel.Name = "wwsLabel";
            // 
            // downDirTextBox
            // 
            this.downDirTextBox.AccessibleDescription = null;
            this.downDirTextBox.AccessibleName = null;
            resources.ApplyResources(this.downDirTextBox, "downDirTextBox");
            this.downDirTextBox.BackgroundImage = null;
            this.downDirTextBox.Font = null;
            this.downDirTextBox.Name = "downDirTextBox";
            // 
            // updateDirBrowseButton
            // 
            this.updateDirBrowseButton.AccessibleDescription = null;
            this.updateDirBrowseButton.AccessibleName = null;
            resources.ApplyResources(this.updateDirBrowseButton, "updateDirBrowseButton");
            this.updateDirBrowseButton.BackgroundImage = null;
            this.updateDirBrowseButton.Font = null;
            this.updateDirBrowseButton.Name = "updateDirBrowseButton";
            this.updateDirBrowseButton.UseVisualStyleBackColor = true;
            this.updateDirBrowseButton.Click += new System.EventHandler(this.updateDirBrowseButton_Click);
            // 
            // downLabel
            // 
            this.downLabel.AccessibleDescription = null;
            this.downLabel.AccessibleName = null;
            resources.ApplyResources(this.downLabel, "downLabel");
            this.downLabel.Font = null;
            this.downLabel.Name = "downLabel";
            // 
            // displayTabPage
            // 
            this.displayTabPage.AccessibleDescription = null;
            this.displayTabPage.AccessibleName = null;
            resources.ApplyResources(this.displayTabPage, "displayTabPage");
            this.displayTabPage.BackColor = System.Drawing.SystemColors.HighlightText;
            this.displayTabPage.BackgroundImage = null;
            this.displayTabPage.Controls.Add(this.LanguageComboBox);
            this.displayTabPage.Controls.Add(this.languageLabel);
            this.displayTabPage.Controls.Add(this.portNamesCheckBox);
            this.displayTabPage.Controls.Add(this.portsCheckBox);
            this.displayTabPage.Controls.Add(this.graticuleCheckBox);
            this.displayTabPage.Controls.Add(this.timUnitComboBox);
            this.displayTabPage.Controls.Add(this.timeUnitLabel);
            this.displayTabPage.Controls.Add(this.disUnitComboBox);
            this.displayTabPage.Controls.Add(this.disUnitLabel);
            this.displayTabPage.Font = null;
            this.displayTabPage.Name = "displayTabPage";
            this.displayTabPage.UseVisualStyleBackColor = true;
            // 
            // LanguageComboBox
            // 
            this.LanguageComboBox.AccessibleDescription = null;
            this.LanguageComboBox.AccessibleName = null;
            resources.ApplyResources(this.LanguageComboBox, "LanguageComboBox");
            this.LanguageComboBox.BackgroundImage = null;
            this.LanguageComboBox.Font = null;
            this.LanguageComboBox.FormattingEnabled = true;
            this.LanguageComboBox.Items.AddRange(new object[] {
            resources.GetString("LanguageComboBox.Items"),
            resources.GetString("LanguageComboBox.Items1"),
            resources.GetString("LanguageComboBox.Items2")});
            this.LanguageComboBox.Name = "LanguageComboBox";
            // 
            // languageLabel
            // 
            this.languageLabel.AccessibleDescription = null;
            this.languageLabel.AccessibleName = null;
            resources.ApplyResources(this.languageLabel, "languageLabel");
            this.languageLabel.Font = null;
            this.languageLabel.Name = "languageLabel";
            // 
            // portNamesCheckBox
            // 
            this.portNamesCheckBox.AccessibleDescription = null;
            this.portNamesCheckBox.AccessibleName = null;
            resources.ApplyResources(this.portNamesCheckBox, "portNamesCheckBox");
            this.portNamesCheckBox.BackgroundImage = null;
            this.portNamesCheckBox.Font = null;
            this.portNamesCheckBox.Name = "portNamesCheckBox";
            this.portNamesCheckBox.UseVisualStyleBackColor = true;
            // 
            // portsCheckBox
            // 
            this.portsCheckBox.AccessibleDescription = null;
            this.portsCheckBox.AccessibleName = null;
            resources.ApplyResources(this.portsCheckBox, "portsCheckBox");
            this.portsCheckBox.BackgroundImage = null;
            this.portsCheckBox.Font = null;
            this.portsCheckBox.Name = "portsCheckBox";
            this.portsCheckBox.UseVisualStyleBackColor = true;
            // 
            // graticuleCheckBox
            // 
            this.graticuleCheckBox.AccessibleDescription = null;
            this.graticuleCheckBox.AccessibleName = null;
            resources.ApplyResources(this.graticuleCheckBox, "graticuleCheckBox");
            this.graticuleCheckBox.BackgroundImage = null;
            this.graticuleCheckBox.Font = null;
            this.graticuleCheckBox.Name = "graticuleCheckBox";
            this.graticuleCheckBox.UseVisualStyleBackColor = true;
            // 
            // timUnitComboBox
            // 
            this.timUnitComboBox.AccessibleDescription = null;
            this.timUnitComboBox.AccessibleName = null;
            resources.ApplyResources(this.timUnitComboBox, "timUnitComboBox");
            this.timUnitComboBox.BackgroundImage = null;
            this.timUnitComboBox.Font = null;
            this.timUnitComboBox.FormattingEnabled = true;
            this.timUnitComboBox.Items.AddRange(new object[] {
            resources.GetString("timUnitComboBox.Items"),
            resources.GetString("timUnitComboBox.Items1")});
            this.timUnitComboBox.Name = "timUnitComboBox";
            // 
            // timeUnitLabel
            // 
            this.timeUnitLabel.AccessibleDescription = null;
            this.timeUnitLabel.AccessibleName = null;
            resources.ApplyResources(this.timeUnitLabel, "timeUnitLabel");
            this.timeUnitLabel.Font = null;
            this.timeUnitLabel.Name = "timeUnitLabel";
            // 
            // disUnitComboBox
            // 
            this.disUnitComboBox.AccessibleDescription = null;
            this.disUnitComboBox.AccessibleName = null;
            resources.ApplyResources(this.disUnitComboBox, "disUnitComboBox");
            this.disUnitComboBox.BackgroundImage = null;
            this.disUnitComboBox.Font = null;
            this.disUnitComboBox.FormattingEnabled = true;
            this.disUnitComboBox.Items.AddRange(new object[] {
            resources.GetString("disUnitComboBox.Items"),
            resources.GetString("disUnitComboBox.Items1")});
            this.disUnitComboBox.Name = "disUnitComboBox";
            // 
            // disUnitLabel
            // 
            this.disUnitLabel.AccessibleDescription = null;
            this.disUnitLabel.AccessibleName = null;
            resources.ApplyResources(this.disUnitLabel, "disUnitLabel");
            this.disUnitLabel.Font = null;
            this.disUnitLabel.Name = "disUnitLabel";
            // 
            // webProxyTabPage
            // 
            this.webProxyTabPage.AccessibleDescription = null;
            this.webProxyTabPage.AccessibleName = null;
            resources.ApplyResources(this.webProxyTabPage, "webProxyTabPage");
            this.webProxyTabPage.BackColor = System.Drawing.SystemColors.HighlightText;
            this.webProxyTabPage.BackgroundImage = null;
            this.webProxyTabPage.Controls.Add(this.testButton);
            this.webProxyTabPage.Controls.Add(this.httpProxyGroupBox);
            this.webProxyTabPage.Controls.Add(this.useHttpProxyCheckBox);
            this.webProxyTabPage.Font = null;
            this.webProxyTabPage.Name = "webProxyTabPage";
            this.webProxyTabPage.UseVisualStyleBackColor = true;
            // 
            // testButton
            // 
            this.testButton.AccessibleDescription = null;
            this.testButton.AccessibleName = null;
            resources.ApplyResources(this.testButton, "testButton");
            this.testButton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.testButton.Font = null;
            this.testButton.Name = "testButton";
            this.testButton.UseVisualStyleBackColor = true;
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // httpProxyGroupBox
            // 
            this.httpProxyGroupBox.AccessibleDescription = null;
            this.httpProxyGroupBox.AccessibleName = null;
            resources.ApplyResources(this.httpProxyGroupBox, "httpProxyGroupBox");
            this.httpProxyGroupBox.BackColor = System.Drawing.SystemColors.HighlightText;
            this.httpProxyGroupBox.BackgroundImage = null;
            this.httpProxyGroupBox.Controls.Add(this.useIEProxyCheckBox);
            this.httpProxyGroupBox.Controls.Add(this.proxyGroupBox);
            this.httpProxyGroupBox.Controls.Add(this.userCheckBox);
            this.httpProxyGroupBox.Controls.Add(this.userCheckGroupBox);
            this.httpProxyGroupBox.Font = null;
            this.httpProxyGroupBox.Name = "httpProxyGroupBox";
            this.httpProxyGroupBox.TabStop = false;
            // 
            // useIEProxyCheckBox
            // 
            this.useIEProxyCheckBox.AccessibleDescription = null;
            this.useIEProxyCheckBox.AccessibleName = null;
            resources.ApplyResources(this.useIEProxyCheckBox, "useIEProxyCheckBox");
            this.useIEProxyCheckBox.BackgroundImage = null;
            this.useIEProxyCheckBox.Font = null;
            this.useIEProxyCheckBox.Name = "useIEProxyCheckBox";
            this.useIEProxyCheckBox.UseVisualStyleBackColor = true;
            this.useIEProxyCheckBox.CheckedChanged += new System.EventHandler(this.useIEProxyCheckBox_CheckedChanged);
            // 
            // proxyGroupBox
            // 
            this.proxyGroupBox.AccessibleDescription = null;
            this.proxyGroupBox.AccessibleName = null;
            resources.ApplyResources(this.proxyGroupBox, "proxyGroupBox");
            this.proxyGroupBox.BackgroundImage = null;
            this.proxyGroupBox.Controls.Add(this._port);
            this.proxyGroupBox.Controls.Add(this._address);
            this.proxyGroupBox.Controls.Add(this.label2);
            this.proxyGroupBox.Controls.Add(this.label3);
            this.proxyGroupBox.Font = null;
            this.proxyGroupBox.Name = "proxyGroupBox";
            this.proxyGroupBox.TabStop = false;
            // 
            // _port
            // 
            this._port.AccessibleDescription = null;
            this._port.AccessibleName = null;
            resources.ApplyResources(this._port, "_port");
            this._port.BackgroundImage = null;
            this._port.Font = null;
            this._port.Name = "_port";
            // 
            // _address
            // 
            this._address.AccessibleDescription = null;
            this._address.AccessibleName = null;
            resources.ApplyResources(this._address, "_address");
            this._address.BackgroundImage = null;
            this._address.Font = null;
            this._address.Name = "_address";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // userCheckBox
            // 
            this.userCheckBox.AccessibleDescription = null;
            this.userCheckBox.AccessibleName = null;
            resources.ApplyResources(this.userCheckBox, "userCheckBox");
            this.userCheckBox.BackgroundImage = null;
            this.userCheckBox.Font = null;
            this.userCheckBox.Name = "userCheckBox";
            this.userCheckBox.UseVisualStyleBackColor = true;
            this.userCheckBox.CheckedChanged += new System.EventHandler(this.userCheckBox_CheckedChanged);
            // 
            // userCheckGroupBox
            // 
            this.userCheckGroupBox.AccessibleDescription = null;
            this.userCheckGroupBox.AccessibleName = null;
            resources.ApplyResources(this.userCheckGroupBox, "userCheckGroupBox");
            this.userCheckGroupBox.BackgroundImage = null;
            this.userCheckGroupBox.Controls.Add(this._region);
            this.userCheckGroupBox.Controls.Add(this._password);
            this.userCheckGroupBox.Controls.Add(this._name);
            this.userCheckGroupBox.Controls.Add(this.regionLabel);
            this.userCheckGroupBox.Controls.Add(this.pwdLabel);
            this.userCheckGroupBox.Controls.Add(this.nameLabel);
            this.userCheckGroupBox.Font = null;
            this.userCheckGroupBox.Name = "userCheckGroupBox";
            this.userCheckGroupBox.TabStop = false;
            // 
            // _region
            // 
            this._region.AccessibleDescription = null;
            this._region.AccessibleName = null;
            resources.ApplyResources(this._region, "_region");
            this._region.BackgroundImage = null;
            this._region.Font = null;
            this._region.Name = "_region";
            // 
            // _password
            // 
            this._password.AccessibleDescription = null;
            this._password.AccessibleName = null;
            resources.ApplyResources(this._password, "_password");
            this._password.BackgroundImage = null;
            this._password.Font = null;
            this._password.Name = "_password";
            this._password.UseSystemPasswordChar = true;
            // 
            // _name
            // 
            this._name.AccessibleDescription = null;
            this._name.AccessibleName = null;
            resources.ApplyResources(this._name, "_name");
            this._name.BackgroundImage = null;
            this._name.Font = null;
            this._name.Name = "_name";
            // 
            // regionLabel
            // 
            this.regionLabel.AccessibleDescription = null;
            this.regionLabel.AccessibleName = null;
            resources.ApplyResources(this.regionLabel, "regionLabel");
            this.regionLabel.Font = null;
            this.regionLabel.Name = "regionLabel";
            // 
            // pwdLabel
            // 
            this.pwdLabel.AccessibleDescription = null;
            this.pwdLabel.AccessibleName = null;
            resources.ApplyResources(this.pwdLabel, "pwdLabel");
            this.pwdLabel.Font = null;
            this.pwdLabel.Name = "pwdLabel";
            // 
            // nameLabel
            // 
            this.nameLabel.AccessibleDescription = null;
            this.nameLabel.AccessibleName = null;
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Font = null;
            this.nameLabel.Name = "nameLabel";
            // 
            // useHttpProxyCheckBox
            // 
            this.useHttpProxyCheckBox.AccessibleDescription = null;
            this.useHttpProxyCheckBox.AccessibleName = null;
            resources.ApplyResources(this.useHttpProxyCheckBox, "useHttpProxyCheckBox");
            this.useHttpProxyCheckBox.BackColor = System.Drawing.SystemColors.HighlightText;
            this.useHttpProxyCheckBox.BackgroundImage = null;
            this.useHttpProxyCheckBox.Font = null;
            this.useHttpProxyCheckBox.Name = "useHttpProxyCheckBox";
            this.useHttpProxyCheckBox.UseVisualStyleBackColor = false;
            this.useHttpProxyCheckBox.CheckedChanged += new System.EventHandler(this.useHttpProxyCheckBox_CheckedChanged);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = null;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // Options
            // 
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(243)))));
            this.BackgroundImage = null;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.optionsTabPage);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "Options";
            this.optionsTabPage.ResumeLayout(false);
            this.systemTabPage.ResumeLayout(false);
            this.systemTabPage.PerformLayout();
            this.displayTabPage.ResumeLayout(false);
            this.displayTabPage.PerformLayout();
            this.webProxyTabPage.ResumeLayout(false);
            this.webProxyTabPage.PerformLayout();
            this.httpProxyGroupBox.ResumeLayout(false);
            this.httpProxyGroupBox.PerformLayout();
            this.proxyGroupBox.ResumeLayout(false);
            this.proxyGroupBox.PerformLayout();
            this.userCheckGroupBox.ResumeLayout(false);
            this.userCheckGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl optionsTabPage;
        private System.Windows.Forms.TabPage systemTabPage;
        private System.Windows.Forms.TabPage webProxyTabPage;
        private System.Windows.Forms.GroupBox userCheckGroupBox;
        private System.Windows.Forms.TextBox _region;
        private System.Windows.Forms.TextBox _password;
        private System.Windows.Forms.TextBox _name;
        private System.Windows.Forms.Label regionLabel;
        private System.Windows.Forms.Label pwdLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.CheckBox userCheckBox;
        private System.Windows.Forms.GroupBox proxyGroupBox;
        private System.Windows.Forms.TextBox _port;
        private System.Windows.Forms.TextBox _address;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox useIEProxyCheckBox;
        private System.Windows.Forms.GroupBox httpProxyGroupBox;
        private System.Windows.Forms.CheckBox useHttpProxyCheckBox;
        private System.Windows.Forms.TextBox downDirTextBox;
        private System.Windows.Forms.Button updateDirBrowseButton;
        private System.Windows.Forms.Label downLabel;
        private System.Windows.Forms.Button testButton;
        private System.Windows.Forms.TextBox wssDirTextBox;
        private System.Windows.Forms.Label wwsLabel;
        private System.Windows.Forms.TabPage displayTabPage;
        private System.Windows.Forms.ComboBox timUnitComboBox;
        private System.Windows.Forms.Label timeUnitLabel;
        private System.Windows.Forms.ComboBox disUnitComboBox;
        private System.Windows.Forms.Label disUnitLabel;
        private System.Windows.Forms.CheckBox portsCheckBox;
        private System.Windows.Forms.CheckBox graticuleCheckBox;
        private System.Windows.Forms.CheckBox portNamesCheckBox;
        private System.Windows.Forms.ComboBox LanguageComboBox;
        private System.Windows.Forms.Label languageLabel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button depositDirBrowseButton;
        private System.Windows.Forms.TextBox serviceTextBox;
        private System.Windows.Forms.Label label1;
    }
}
