namespace TeldeNix.VoyageDistance.Controls
{
    partial class VoyageInfoDlg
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoyageInfoDlg));
            this.fromAndTo = new System.Windows.Forms.Label();
            this.voyageProgress = new System.Windows.Forms.ProgressBar();
            this.progressLabel = new System.Windows.Forms.Label();
            this.currTimeLabel = new System.Windows.Forms.Label();
            this.currPosLabel = new System.Windows.Forms.Label();
            this.disLeftLabel = new System.Windows.Forms.Label();
            this.timeLeftLabel = new System.Windows.Forms.Label();
            this.startTimeLabel = new System.Windows.Forms.Label();
            this.etaLabel = new System.Windows.Forms.Label();
            this.localETALabel = new System.Windows.Forms.Label();
            this.clearLinkLabel = new System.Windows.Forms.LinkLabel();
            this.localETAValueLabel = new System.Windows.Forms.Label();
            this.etaValueLabel = new System.Windows.Forms.Label();
            this.startTimeValueLabel = new System.Windows.Forms.Label();
            this.timeLeftValueLabel = new System.Windows.Forms.Label();
            this.disLeftValueLabel = new System.Windows.Forms.Label();
            this.currPosValueLabel = new System.Windows.Forms.Label();
            this.currTimeValueLabel = new System.Windows.Forms.Label();
            this.disTotalLabel = new System.Windows.Forms.Label();
            this.disTotalValueLabel = new System.Windows.Forms.Label();
            this.timeTotalLabel = new System.Windows.Forms.Label();
            this.timeTotalValueLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // fromAndTo
            // 
            this.fromAndTo.AccessibleDescription = null;
            this.fromAndTo.AccessibleName = null;
            resources.ApplyResources(this.fromAndTo, "fromAndTo");
            this.fromAndTo.Font = null;
            this.fromAndTo.Name = "fromAndTo";
            // 
            // voyageProgress
            // 
            this.voyageProgress.AccessibleDescription = null;
            this.voyageProgress.AccessibleName = null;
            resources.ApplyResources(this.voyageProgress, "voyageProgress");
            this.voyageProgress.BackgroundImage = null;
            this.voyageProgress.Font = null;
            this.voyageProgress.Maximum = 1000;
            this.voyageProgress.Name = "voyageProgress";
            this.voyageProgress.Step = 1;
            this.voyageProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.voyageProgress.Value = 300;
            // 
            // progressLabel
            // 
            this.progressLabel.AccessibleDescription = null;
            this.progressLabel.AccessibleName = null;
            resources.ApplyResources(this.progressLabel, "progressLabel");
            this.progressLabel.Font = null;
            this.progressLabel.Name = "progressLabel";
            // 
            // currTimeLabel
            // 
            this.currTimeLabel.AccessibleDescription = null;
            this.currTimeLabel.AccessibleName = null;
            resources.ApplyResources(this.currTimeLabel, "currTimeLabel");
            this.currTimeLabel.Font = null;
            this.currTimeLabel.Name = "currTimeLabel";
            // 
            // currPosLabel
            // 
            this.currPosLabel.AccessibleDescription = null;
            this.currPosLabel.AccessibleName = null;
            resources.ApplyResources(this.currPosLabel, "currPosLabel");
            this.currPosLabel.Font = null;
            this.currPosLabel.Name = "currPosLabel";
            // 
            // disLeftLabel
            // 
            this.disLeftLabel.AccessibleDescription = null;
            this.disLeftLabel.AccessibleName = null;
            resources.ApplyResources(this.disLeftLabel, "disLeftLabel");
            this.disLeftLabel.Font = null;
            this.disLeftLabel.Name = "disLeftLabel";
            // 
            // timeLeftLabel
            // 
            this.timeLeftLabel.AccessibleDescription = null;
            this.timeLeftLabel.AccessibleName = null;
            resources.ApplyResources(this.timeLeftLabel, "timeLeftLabel");
            this.timeLeftLabel.Font = null;
            this.timeLeftLabel.Name = "timeLeftLabel";
            // 
            // startTimeLabel
            // 
            this.startTimeLabel.AccessibleDescription = null;
            this.startTimeLabel.AccessibleName = null;
            resources.ApplyResources(this.startTimeLabel, "startTimeLabel");
            this.startTimeLabel.Font = null;
            this.startTimeLabel.Name = "startTimeLabel";
            // 
            // etaLabel
            // 
            this.etaLabel.AccessibleDescription = null;
            this.etaLabel.AccessibleName = null;
            resources.ApplyResources(this.etaLabel, "etaLabel");
            this.etaLabel.Font = null;
            this.etaLabel.Name = "etaLabel";
            // 
            // localETALabel
            // 
            this.localETALabel.AccessibleDescription = null;
            this.localETALabel.AccessibleName = null;
            resources.ApplyResources(this.localETALabel, "localETALabel");
            this.localETALabel.Font = null;
            this.localETALabel.Name = "localETALabel";
            // 
            // clearLinkLabel
            // 
            this.clearLinkLabel.AccessibleDescription = null;
            this.clearLinkLabel.AccessibleName = null;
            resources.ApplyResources(this.clearLinkLabel, "clearLinkLabel");
            this.clearLinkLabel.Font = null;
            this.clearLinkLabel.Name = "clearLinkLabel";
            this.clearLinkLabel.TabStop = true;
            this.clearLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.clearLinkLabel_LinkClicked);
            // 
            // localETAValueLabel
            // 
            this.localETAValueLabel.AccessibleDescription = null;
            this.localETAValueLabel.AccessibleName = null;
            resources.ApplyResources(this.localETAValueLabel, "localETAValueLabel");
            this.localETAValueLabel.Font = null;
            this.localETAValueLabel.Name = "localETAValueLabel";
            // 
            // etaValueLabel
            // 
            this.etaValueLabel.AccessibleDescription = null;
            this.etaValueLabel.AccessibleName = null;
            resources.ApplyResources(this.etaValueLabel, "etaValueLabel");
            this.etaValueLabel.Font = null;
            this.etaValueLabel.Name = "etaValueLabel";
            // 
            // startTimeValueLabel
            // 
            this.startTimeValueLabel.AccessibleDescription = null;
            this.startTimeValueLabel.AccessibleName = null;
            resources.ApplyResources(this.startTimeValueLabel, "startTimeValueLabel");
            this.startTimeValueLabel.Font = null;
            this.startTimeValueLabel.Name = "startTimeValueLabel";
            // 
            // timeLeftValueLabel
            // 
            this.timeLeftValueLabel.AccessibleDescription = null;
            this.timeLeftValueLabel.AccessibleName = null;
            resources.ApplyResources(this.timeLeftValueLabel, "timeLeftValueLabel");
            this.timeLeftValueLabel.Font = null;
            this.timeLeftValueLabel.Name = "timeLeftValueLabel";
            // 
            // disLeftValueLabel
            // 
            this.disLeftValueLabel.AccessibleDescription = null;
            this.disLeftValueLabel.AccessibleName = null;
            resources.ApplyResources(this.disLeftValueLabel, "disLeftValueLabel");
            this.disLeftValueLabel.Font = null;
            this.disLeftValueLabel.Name = "disLeftValueLabel";
            // 
            // currPosValueLabel
            // 
            this.currPosValueLabel.AccessibleDescription = null;
            this.currPosValueLabel.AccessibleName = null;
            resources.ApplyResources(this.currPosValueLabel, "currPosValueLabel");
            this.currPosValueLabel.Font = null;
            this.currPosValueLabel.Name = "currPosValueLabel";
            // 
            // currTimeValueLabel
            // 
            this.currTimeValueLabel.AccessibleDescription = null;
            this.currTimeValueLabel.AccessibleName = null;
            resources.ApplyResources(this.currTimeValueLabel, "currTimeValueLabel");
            this.currTimeValueLabel.Font = null;
            this.currTimeValueLabel.Name = "currTimeValueLabel";
            // 
            // disTotalLabel
            // 
            this.disTotalLabel.AccessibleDescription = null;
            this.disTotalLabel.AccessibleName = null;
            resources.ApplyResources(this.disTotalLabel, "disTotalLabel");
            this.disTotalLabel.Font = null;
            this.disTotalLabel.Name = "disTotalLabel";
            // 
            // disTotalValueLabel
            // 
            this.disTotalValueLabel.AccessibleDescription = null;
            this.disTotalValueLabel.AccessibleName = null;
            resources.ApplyResources(this.disTotalValueLabel, "disTotalValueLabel");
            this.disTotalValueLabel.Font = null;
            this.disTotalValueLabel.Name = "disTotalValueLabel";
            // 
            // timeTotalLabel
            // 
            this.timeTotalLabel.AccessibleDescription = null;
            this.timeTotalLabel.AccessibleName = null;
            resources.ApplyResources(this.timeTotalLabel, "timeTotalLabel");
            this.timeTotalLabel.Font = null;
            this.timeTotalLabel.Name = "timeTotalLabel";
            // 
            // timeTotalValueLabel
            // 
            this.timeTotalValueLabel.AccessibleDescription = null;
            this.timeTotalValueLabel.AccessibleName = null;
            resources.ApplyResources(this.timeTotalValueLabel, "timeTotalValueLabel");
            this.timeTotalValueLabel.Font = null;
            this.timeTotalValueLabel.Name = "timeTotalValueLabel";
            // 
            // VoyageInfoDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(237, 238, 243);
            this.BackgroundImage = null;
            this.Controls.Add(this.timeTotalValueLabel);
            this.Controls.Add(this.timeTotalLabel);
            this.Controls.Add(this.disTotalValueLabel);
            this.Controls.Add(this.disTotalLabel);
            this.Controls.Add(this.localETAValueLabel);
            this.Controls.Add(this.etaValueLabel);
            this.Controls.Add(this.startTimeValueLabel);
            this.Controls.Add(this.timeLeftValueLabel);
            this.Controls.Add(this.disLeftValueLabel);
            this.Controls.Add(this.currPosValueLabel);
            this.Controls.Add(this.currTimeValueLabel);
            this.Controls.Add(this.clearLinkLabel);
            this.Controls.Add(this.localETALabel);
            this.Controls.Add(this.etaLabel);
            this.Controls.Add(this.startTimeLabel);
            this.Controls.Add(this.timeLeftLabel);
            this.Controls.Add(this.disLeftLabel);
            this.Controls.Add(this.currPosLabel);
            this.Controls.Add(this.currTimeLabel);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.voyageProgress);
            this.Controls.Add(this.fromAndTo);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VoyageInfoDlg";
            this.Opacity = 0.8;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VoyageInfoDlg_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label fromAndTo;
        private System.Windows.Forms.ProgressBar voyageProgress;
        private System.Windows.Forms.Label progressLabel;
        private System.Windows.Forms.Label currTimeLabel;
        private System.Windows.Forms.Label currPosLabel;
        private System.Windows.Forms.Label disLeftLabel;
        private System.Windows.Forms.Label timeLeftLabel;
        private System.Windows.Forms.Label startTimeLabel;
        private System.Windows.Forms.Label etaLabel;
        private System.Windows.Forms.Label localETALabel;
        private System.Windows.Forms.LinkLabel clearLinkLabel;
        private System.Windows.Forms.Label localETAValueLabel;
        private System.Windows.Forms.Label etaValueLabel;
        private System.Windows.Forms.Label startTimeValueLabel;
        private System.Windows.Forms.Label timeLeftValueLabel;
        private System.Windows.Forms.Label disLeftValueLabel;
        private System.Windows.Forms.Label currPosValueLabel;
        private System.Windows.Forms.Label currTimeValueLabel;
        private System.Windows.Forms.Label disTotalLabel;
        private System.Windows.Forms.Label disTotalValueLabel;
        private System.Windows.Forms.Label timeTotalLabel;
        private System.Windows.Forms.Label timeTotalValueLabel;
    }
}
