/*
 * A small always-on-top tool window that shows a measured distance, with exit and clear buttons.
 * The buttons do nothing themselves; they raise ExitMeassure and ResetMeassure for the owner to
 * handle.
 */
using System;
using System.Windows.Forms;

namespace TeldeNix.VoyageDistance.Controls
{
    public class ShowDistanceDlg : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button exitButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Label disLabel;

        public double Distance
        {
            set
            {
                // N0 rounds to a whole number with group separators, and the KM suffix is fixed
                // with no unit conversion. Under en-US, 12345.6 shows as 12,346KM.
                disLabel.Text = string.Format("{0:N0}{1}", value, "KM");
            }
        }

        public ShowDistanceDlg()
        {
            InitializeComponent();
        }

        public event EventHandler ExitMeassure;

        private void exitButton_Click(object sender, EventArgs e)
        {
            // The sender passed on is the button, not the dialog.
            if (ExitMeassure != null)
            {
                ExitMeassure(sender, e);
            }
        }

        public event EventHandler ResetMeassure;

        private void clearButton_Click(object sender, EventArgs e)
        {
            if (ResetMeassure != null)
            {
                ResetMeassure(sender, e);
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowDistanceDlg));
            this.nameLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.exitButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.disLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AccessibleDescription = null;
            this.nameLabel.AccessibleName = null;
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // exitButton
            // 
            this.exitButton.AccessibleDescription = null;
            this.exitButton.AccessibleName = null;
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.BackgroundImage = null;
            this.exitButton.Name = "exitButton";
            this.exitButton.UseVisualStyleBackColor = true;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.AccessibleDescription = null;
            this.clearButton.AccessibleName = null;
            resources.ApplyResources(this.clearButton, "clearButton");
            this.clearButton.BackgroundImage = null;
            this.clearButton.Name = "clearButton";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // disLabel
            // 
            this.disLabel.AccessibleDescription = null;
            this.disLabel.AccessibleName = null;
            resources.ApplyResources(this.disLabel, "disLabel");
            this.disLabel.Font = null;
            this.disLabel.Name = "disLabel";
            // 
            // ShowDistanceDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(237, 238, 243);
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.disLabel);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.exitButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nameLabel);
            this.Font = null;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "ShowDistanceDlg";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
