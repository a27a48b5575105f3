/*
 * A modal dialog that asks for a voyage name and a category picked from a fixed drop-down list.
 * The constructor builds the controls from resources, then SwitchLanguage applies the configured
 * language and takes the window title and tip text from a message provider. The caller assigns
 * Categories before showing the dialog and reads VoyageName and Category afterwards. OK is
 * accepted only when the trimmed name is non-empty; otherwise a tip is shown and the dialog stays
 * open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TeldeNix.VoyageDistance.Controls
{
    public class NewVoyageDlg : Form
    {
        private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label categoryLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.ComboBox categoryComboBox;
		private System.Windows.Forms.Button cancleButton;
		private System.Windows.Forms.Button okButton;
        private FunctionTip functionTip;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewVoyageDlg));
			this.nameLabel = new System.Windows.Forms.Label();
			this.categoryLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.categoryComboBox = new System.Windows.Forms.ComboBox();
			this.cancleButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
            this.functionTip = new FunctionTip();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
            resources.ApplyResources(this.nameLabel, "nameLabel");
			this.nameLabel.Name = "nameLabel";
			// 
			// categoryLabel
			// 
            resources.ApplyResources(this.categoryLabel, "categoryLabel");
			this.categoryLabel.Name = "categoryLabel";
			// 
			// nameTextBox
			// 
            resources.ApplyResources(this.nameTextBox, "nameTextBox");
			this.nameTextBox.Name = "nameTextBox";
			// 
			// categoryComboBox
			// 
            resources.ApplyResources(this.categoryComboBox, "categoryComboBox");
			this.categoryComboBox.FormattingEnabled = true;
			this.categoryComboBox.Name = "categoryComboBox";
			this.categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			// 
			// cancleButton
			// 
            resources.ApplyResources(this.cancleButton, "cancleButton");
			this.cancleButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancleButton.Name = "cancleButton";
			this.cancleButton.UseVisualStyleBackColor = true;
			this.cancleButton.Click += new System.EventHandler(this.cancleButton_Click);
			// 
			// okButton
			// 
            resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // functionTip
            // 
            resources.ApplyResources(this.functionTip, "functionTip");
            this.functionTip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(243)))));
            this.functionTip.FuncDes = "    ";
            this.functionTip.Name = "functionTip";
            // 
            // NewVoyageDlg
            // 
            resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(243)))));
			this.Controls.Add(this.functionTip);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancleButton);
			this.Controls.Add(this.categoryComboBox);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.categoryLabel);
			this.Controls.Add(this.nameLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;

            this.Name = "NewVoyageDlg";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The setter appends rather than replaces, so assigning twice lists every item twice;
		/// there is no getter.
		/// </summary>
		public string[] Categories 
		{
			set
			{
				this.categoryComboBox.Items.AddRange(value);
			}
		}

		public string VoyageName 
		{
			get
			{
				// Trimmed, so a name of only spaces reads as empty and okButton_Click rejects it.
				return this.nameTextBox.Text.Trim();
			}
		}

		public string Category
		{
			get
			{
				// With DropDownList style, Text is one of the added items or empty when nothing
				// has been selected.
				return this.categoryComboBox.Text;
			}
		}

        public NewVoyageDlg()
        {
            InitializeComponent();

            // Must follow InitializeComponent, since it overwrites text on the controls created
            // there.
            SwitchLanguage();
          
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only the name is checked; with no category selected the dialog still returns OK and
            // Category is empty.
            if (VoyageName == "")
            {
                MessageShowDlg messageDlg = MessageShowDlg.Instance();
                messageDlg.ShowTip(TeldeNix.VoyageDistance.Utils.Constants.TIP_PVInputVoyageName);
                return;
            }
            // On a modal form, setting DialogResult closes it; the early return above leaves it
            // open.
            this.DialogResult = DialogResult.OK;

        }

        private void cancleButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public void SwitchLanguage()
        {
            TeldeNix.VoyageDistance.Configure.Systems.SystemConfigure sysConfigure = TeldeNix.VoyageDistance.Configure.Systems.SystemConfigure.Instance();
            TeldeNix.Utilities.LocaleUtil.SetLang(sysConfigure.Language, this, typeof(NewVoyageDlg));

            TeldeNix.Utilities.IMessageDescribeProvider provider = TeldeNix.VoyageDistance.Message.MsgDesResourceProvider.Instance();
            string strName;
            string strDes;
            // The tip text and the window title both come from this one message, replacing the
            // resource text.
            provider.GetMessage(TeldeNix.VoyageDistance.Utils.Constants.TIP_SavePlanVoyage, out strName, out strDes);

            functionTip.FuncName = strName;
            functionTip.FuncDes = strDes;
            this.Text = strName;
        }
    }
}
