/*
 * An About dialog that shows product and company images, a version label and a home-page link.
 * RefreshLabel builds the version text from the executing assembly's version and the configured
 * product name, and writes it through the write-only ProductVer setter. Call it after construction
 * and before showing the form, because the designer's resources set the label's initial text.
 * Clicking the form, the product image or the version label closes the dialog. The company image
 * and the link open the home page through WWWService and then close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Utils;

namespace TeldeNix.VoyageDistance.Controls
{
    public class AboutDlg: Form
    {

        #region Form-base

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox productPictureBox;
        private System.Windows.Forms.LinkLabel companyLinkLabel;
        private System.Windows.Forms.Label productVersionLabel;
        private System.Windows.Forms.PictureBox companyPictureBox;

        public AboutDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose; the base call runs on
        /// both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, images and positions come from the form's resource file, looked up by the key
        /// strings passed to ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDlg));
            this.productPictureBox = new System.Windows.Forms.PictureBox();
            this.companyLinkLabel = new System.Windows.Forms.LinkLabel();
            this.productVersionLabel = new System.Windows.Forms.Label();
            this.companyPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.productPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.companyPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // productPictureBox
            // 
            this.productPictureBox.AccessibleDescription = null;
            this.productPictureBox.AccessibleName = null;
            resources.ApplyResources(this.productPictureBox, "productPictureBox");
            this.productPictureBox.BackgroundImage = null;
            this.productPictureBox.Font = null;
            this.productPictureBox.ImageLocation = null;
            this.productPictureBox.Name = "productPictureBox";
            this.productPictureBox.TabStop = false;
            this.productPictureBox.Click += new System.EventHandler(this.productPictureBox_Click);
            // 
            // companyLinkLabel
            // 
            this.companyLinkLabel.AccessibleDescription = null;
            this.companyLinkLabel.AccessibleName = null;
            resources.ApplyResources(this.companyLinkLabel, "companyLinkLabel");
            this.companyLinkLabel.Font = null;
            this.companyLinkLabel.Name = "companyLinkLabel";
            this.companyLinkLabel.TabStop = true;
            this.companyLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.companyLinkLabel_LinkClicked);
            // 
            // productVersionLabel
            // 
            this.productVersionLabel.AccessibleDescription = null;
            this.productVersionLabel.AccessibleName = null;
            resources.ApplyResources(this.productVersionLabel, "productVersionLabel");
            this.productVersionLabel.Name = "productVersionLabel";
            this.productVersionLabel.Click += new System.EventHandler(this.productVersionLabel_Click);
            // 
            // companyPictureBox
            // 
            this.companyPictureBox.AccessibleDescription = null;
            this.companyPictureBox.AccessibleName = null;
            resources.ApplyResources(this.companyPictureBox, "companyPictureBox");
            this.companyPictureBox.BackgroundImage = null;
            this.companyPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.companyPictureBox.Font = null;
            this.companyPictureBox.ImageLocation = null;
            this.companyPictureBox.Name = "companyPictureBox";
            this.companyPictureBox.TabStop = false;
            this.companyPictureBox.Click += new System.EventHandler(this.companyPictureBox_Click);
            // 
            // AboutDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(237, 238, 243);
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.companyPictureBox);
            this.Controls.Add(this.productVersionLabel);
            this.Controls.Add(this.companyLinkLabel);
            this.Controls.Add(this.productPictureBox);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.Name = "AboutDlg";
            this.ShowInTaskbar = false;
            this.Click += new System.EventHandler(this.About_Click);
            ((System.ComponentModel.ISupportInitialize)(this.productPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.companyPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Write-only; the label text is the single place the version string is shown.
        /// </summary>
        public string ProductVer 
        {
            set
            {
                productVersionLabel.Text = value;
            }
        }

        public void RefreshLabel() 
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyName name = assembly.GetName();
            // Version.ToString returns only the components the version defines, so the split below
            // may yield fewer than four parts.
            string ver = name.Version.ToString();

            string appName = Process.GetCurrentProcess().ProcessName;
            
            string[] vers = ver.Split(new char[]{'.'});
            // With four parts the text reads e.g. "Name V2.3 Build(145)"; the revision part is
            // dropped. Fewer parts fall back to the bare product name.
            if (vers.Length == 4 ) 
            {
                ProductVer = string.Format("{0} V{1}.{2} Build({3})",SystemConfigure.Instance().ProductName, vers[0], vers[1], vers[2]);
            }
            else 
            {
                ProductVer = string.Format("{0}", SystemConfigure.Instance().ProductName);
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// With no title bar or control box, clicking the form itself is one of the ways to close
        /// it.
        /// </summary>
        private void About_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void productPictureBox_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void productVersionLabel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The home page opens before the dialog closes, so the click reaches the service while the
        /// form is still alive.
        /// </summary>
        private void companyPictureBox_Click(object sender, EventArgs e)
        {
            WWWService.GoHomePage();
            this.Close();
        }

        /// <summary>
        /// Opens the home page, as the company logo does.
        /// </summary>
        private void companyLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WWWService.GoHomePage();
            this.Close();
        }

        #endregion 
    }
}
