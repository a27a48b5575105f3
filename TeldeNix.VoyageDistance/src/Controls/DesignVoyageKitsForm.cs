/*
 * Provides one shared floating tool-box window that is always on top, placed manually at screen
 * point (880, 200) and has no control box. It hosts a DesignVoyageToolKits panel anchored on all
 * four sides, so the panel resizes with the window.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TeldeNix.VoyageDistance.Controls
{
    public class DesignVoyageKitsForm : Form
    {
        private System.ComponentModel.IContainer components;

        public DesignVoyageToolKits DesignToolKits;

        public static DesignVoyageKitsForm ToolForm;

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignVoyageKitsForm));
            this.DesignToolKits = new TeldeNix.VoyageDistance.Controls.DesignVoyageToolKits();
            this.SuspendLayout();
            // 
            // DesignToolKits
            // 
            this.DesignToolKits.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.DesignToolKits.BackColor = SystemColors.Control;
            this.DesignToolKits.BackgroundImageLayout = ImageLayout.None;
            this.DesignToolKits.Location = new Point(1, 1);
            this.DesignToolKits.Name = "DesignToolKits";
            this.DesignToolKits.Size = new System.Drawing.Size(123, 308);
            this.DesignToolKits.TabIndex = 0;
            // 
            // DesignVoyageKitsForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(125, 312);
            this.ControlBox = false;
            this.Controls.Add(this.DesignToolKits);
            this.ForeColor = SystemColors.MenuText;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new Point(880, 200);
            this.MaximizeBox = false;
            this.Name = "DesignVoyageKitsForm";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Tool box";
            this.TopMost = true;
            this.TransparencyKey = Color.WhiteSmoke;
            this.ResumeLayout(false);
        }

        #endregion

        private DesignVoyageKitsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the form on the first call and returns that same instance on later calls;
        /// because the constructor is private, this is how callers obtain it.
        /// </summary>
        public static DesignVoyageKitsForm CurrToolForm()
        {
            if (ToolForm == null)
            {
                ToolForm = new DesignVoyageKitsForm();
            }
            return ToolForm;
        }
    }
}
