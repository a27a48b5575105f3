namespace TeldeNix.VoyageDistance.Controls
{
    partial class MessageShowDlg
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageShowDlg));
            this.infoListBox = new System.Windows.Forms.ListBox();
            this.backButton = new System.Windows.Forms.Button();
            this.sendMail = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.ignoreButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.detailCheckBox = new System.Windows.Forms.CheckBox();
            this.msgTip = new FunctionTip();
            this.SuspendLayout();
            // 
            // infoListBox
            // 
            this.infoListBox.AccessibleDescription = null;
            this.infoListBox.AccessibleName = null;
            resources.ApplyResources(this.infoListBox, "infoListBox");
            this.infoListBox.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.infoListBox.BackgroundImage = null;
            this.infoListBox.Font = null;
            this.infoListBox.FormattingEnabled = true;
            this.infoListBox.Name = "infoListBox";
            this.infoListBox.TabStop = false;
            // 
            // backButton
            // 
            this.backButton.AccessibleDescription = null;
            this.backButton.AccessibleName = null;
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.BackgroundImage = null;
            this.backButton.Font = null;
            this.backButton.Name = "backButton";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // sendMail
            // 
            this.sendMail.AccessibleDescription = null;
            this.sendMail.AccessibleName = null;
            resources.ApplyResources(this.sendMail, "sendMail");
            this.sendMail.BackgroundImage = null;
            this.sendMail.Font = null;
            this.sendMail.Name = "sendMail";
            this.sendMail.UseVisualStyleBackColor = true;
            this.sendMail.Click += new System.EventHandler(this.sendMail_Click);
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // ignoreButton
            // 
            this.ignoreButton.AccessibleDescription = null;
            this.ignoreButton.AccessibleName = null;
            resources.ApplyResources(this.ignoreButton, "ignoreButton");
            this.ignoreButton.BackgroundImage = null;
            this.ignoreButton.Font = null;
            this.ignoreButton.Name = "ignoreButton";
            this.ignoreButton.UseVisualStyleBackColor = true;
            this.ignoreButton.Click += new System.EventHandler(this.ignoreButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.AccessibleDescription = null;
            this.nextButton.AccessibleName = null;
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.BackgroundImage = null;
            this.nextButton.Font = null;
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // detailCheckBox
            // 
            this.detailCheckBox.AccessibleDescription = null;
            this.detailCheckBox.AccessibleName = null;
            resources.ApplyResources(this.detailCheckBox, "detailCheckBox");
            this.detailCheckBox.BackgroundImage = null;
            this.detailCheckBox.Font = null;
            this.detailCheckBox.Name = "detailCheckBox";
            this.detailCheckBox.UseVisualStyleBackColor = true;
            this.detailCheckBox.CheckedChanged += new System.EventHandler(this.detailCheckBox1_CheckedChanged);
            // 
            // msgTip
            // 
            this.msgTip.AccessibleDescription = null;
            this.msgTip.AccessibleName = null;
            resources.ApplyResources(this.msgTip, "msgTip");
            this.msgTip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(243)))));
            this.msgTip.BackgroundImage = null;
            this.msgTip.Font = null;
            this.msgTip.FuncDes = "    Choose a workspace folder to use for this session.";
            this.msgTip.FuncName = "Switch Workspace";
            this.msgTip.Name = "msgTip";
            this.msgTip.TabStop = false;
            // 
            // MessageShowDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(243)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.detailCheckBox);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.sendMail);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.ignoreButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.infoListBox);
            this.Controls.Add(this.msgTip);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.MaximizeBox = false;
            this.Name = "MessageShowDlg";
            this.Load += new System.EventHandler(this.MessageShowDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FunctionTip msgTip;
        private System.Windows.Forms.ListBox infoListBox;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button sendMail;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button ignoreButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.CheckBox detailCheckBox;
    }
}
