using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace TeldeNix.VoyageDistance.login
{
	/// <summary>
	/// Summary description for LoginForm.
	/// </summary>
	public partial class LoginForm : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
			 this.loginUserLabel = new System.Windows.Forms.Label();
			 this.loginPwdLabel = new System.Windows.Forms.Label();
			 this.loginUserTextBox = new System.Windows.Forms.TextBox();
			 this.loginPwdTextBox = new System.Windows.Forms.TextBox();
			 this.loginButton = new System.Windows.Forms.Button();
			 this.loginCancelButton = new System.Windows.Forms.Button();
			 this.loginForgetLinkLabel = new System.Windows.Forms.LinkLabel();
			 this.loginRegLinkLabel = new System.Windows.Forms.LinkLabel();
			 this.loginPictureBox = new System.Windows.Forms.PictureBox();
			 this.textBox1 = new System.Windows.Forms.TextBox();
			 this.RemIdCheckBox = new System.Windows.Forms.CheckBox();
			 this.RemPwdCheckBox = new System.Windows.Forms.CheckBox();
			 this.AutoLoginCheckBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.loginPictureBox)).BeginInit();
			 this.SuspendLayout();
			 // 
			 // loginUserLabel
			 // 
			 this.loginUserLabel.AccessibleDescription = null;
			 this.loginUserLabel.AccessibleName = null;
			 resources.ApplyResources(this.loginUserLabel, "loginUserLabel");
			 this.loginUserLabel.Font = null;
			 this.loginUserLabel.Name = "loginUserLabel";
			 // 
			 // loginPwdLabel
			 // 
			 this.loginPwdLabel.AccessibleDescription = null;
			 this.loginPwdLabel.AccessibleName = null;
			 resources.ApplyResources(this.loginPwdLabel, "loginPwdLabel");
			 this.loginPwdLabel.Font = null;
			 this.loginPwdLabel.Name = "loginPwdLabel";
			 // 
			 // loginUserTextBox
			 // 
			 this.loginUserTextBox.AccessibleDescription = null;
			 this.loginUserTextBox.AccessibleName = null;
			 resources.ApplyResources(this.loginUserTextBox, "loginUserTextBox");
			 this.loginUserTextBox.BackgroundImage = null;
			 this.loginUserTextBox.Font = null;
			 this.loginUserTextBox.Name = "loginUserTextBox";
			 // 
			 // loginPwdTextBox
			 // 
			 this.loginPwdTextBox.AccessibleDescription = null;
			 this.loginPwdTextBox.AccessibleName = null;
			 resources.ApplyResources(this.loginPwdTextBox, "loginPwdTextBox");
			 this.loginPwdTextBox.BackgroundImage = null;
			 this.loginPwdTextBox.Font = null;
			 this.loginPwdTextBox.Name = "loginPwdTextBox";
			 this.loginPwdTextBox.TextChanged += new System.EventHandler(this.loginPwdTextBox_TextChanged);
			 // 
			 // loginButton
			 // 
			 this.loginButton.AccessibleDescription = null;
			 this.loginButton.AccessibleName = null;
			 resources.ApplyResources(this.loginButton, "loginButton");
			 this.loginButton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button1;
			 this.loginButton.Font = null;
			 this.loginButton.Name = "loginButton";
			 this.loginButton.UseVisualStyleBackColor = true;
			 this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
			 // 
			 // loginCancelButton
			 // 
			 this.loginCancelButton.AccessibleDescription = null;
			 this.loginCancelButton.AccessibleName = null;
			 resources.ApplyResources(this.loginCancelButton, "loginCancelButton");
			 this.loginCancelButton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button1;
			 this.loginCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			 this.loginCancelButton.Font = null;
			 this.loginCancelButton.Name = "loginCancelButton";
			 this.loginCancelButton.UseVisualStyleBackColor = true;
			 this.loginCancelButton.Click += new System.EventHandler(this.loginCancelButton_Click);
			 // 
			 // loginForgetLinkLabel
			 // 
			 this.loginForgetLinkLabel.AccessibleDescription = null;
			 this.loginForgetLinkLabel.AccessibleName = null;
			 resources.ApplyResources(this.loginForgetLinkLabel, "loginForgetLinkLabel");
			 this.loginForgetLinkLabel.Font = null;
			 this.loginForgetLinkLabel.Name = "loginForgetLinkLabel";
			 this.loginForgetLinkLabel.TabStop = true;
			 this.loginForgetLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.loginForgetLinkLabel_LinkClicked);
			 // 
			 // loginRegLinkLabel
			 // 
			 this.loginRegLinkLabel.AccessibleDescription = null;
			 this.loginRegLinkLabel.AccessibleName = null;
			 resources.ApplyResources(this.loginRegLinkLabel, "loginRegLinkLabel");
			 this.loginRegLinkLabel.Font = null;
			 this.loginRegLinkLabel.Name = "loginRegLinkLabel";
			 this.loginRegLinkLabel.TabStop = true;
			 this.loginRegLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.loginRegLinkLabel_LinkClicked);
			 // 
			 // loginPictureBox
			 // 
			 this.loginPictureBox.AccessibleDescription = null;
			 this.loginPictureBox.AccessibleName = null;
			 resources.ApplyResources(this.loginPictureBox, "loginPictureBox");
			 this.loginPictureBox.BackgroundImage = null;
			 this.loginPictureBox.Font = null;
			 this.loginPictureBox.ImageLocation = null;
			 this.loginPictureBox.Name = "loginPictureBox";
			 this.loginPictureBox.TabStop = false;
			 this.loginPictureBox.Click += new System.EventHandler(this.loginPictureBox_Click);
			 // 
			 // textBox1
			 // 
			 this.textBox1.AccessibleDescription = null;
			 this.textBox1.AccessibleName = null;
			 resources.ApplyResources(this.textBox1, "textBox1");
			 this.textBox1.BackColor = System.Drawing.SystemColors.Info;
			 this.textBox1.BackgroundImage = null;
			 this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			 this.textBox1.Name = "textBox1";
			 // 
			 // RemIdCheckBox
			 // 
			 this.RemIdCheckBox.AccessibleDescription = null;
			 this.RemIdCheckBox.AccessibleName = null;
			 resources.ApplyResources(this.RemIdCheckBox, "RemIdCheckBox");
			 this.RemIdCheckBox.BackgroundImage = null;
			 this.RemIdCheckBox.Font = null;
			 this.RemIdCheckBox.Name = "RemIdCheckBox";
			 this.RemIdCheckBox.UseVisualStyleBackColor = true;
			 // 
			 // RemPwdCheckBox
			 // 
			 this.RemPwdCheckBox.AccessibleDescription = null;
			 this.RemPwdCheckBox.AccessibleName = null;
			 resources.ApplyResources(this.RemPwdCheckBox, "RemPwdCheckBox");
			 this.RemPwdCheckBox.BackgroundImage = null;
			 this.RemPwdCheckBox.Font = null;
			 this.RemPwdCheckBox.Name = "RemPwdCheckBox";
			 this.RemPwdCheckBox.UseVisualStyleBackColor = true;
			 // 
			 // AutoLoginCheckBox
			 // 
			 this.AutoLoginCheckBox.AccessibleDescription = null;
			 this.AutoLoginCheckBox.AccessibleName = null;
			 resources.ApplyResources(this.AutoLoginCheckBox, "AutoLoginCheckBox");
			 this.AutoLoginCheckBox.BackgroundImage = null;
			 this.AutoLoginCheckBox.Font = null;
			 this.AutoLoginCheckBox.Name = "AutoLoginCheckBox";
			 this.AutoLoginCheckBox.UseVisualStyleBackColor = true;
			 this.AutoLoginCheckBox.CheckedChanged += new System.EventHandler(this.AutoLoginCheckBox_CheckedChanged);
			 // 
			 // LoginForm
			 // 
			 this.AcceptButton = this.loginButton;
			 this.AccessibleDescription = null;
			 this.AccessibleName = null;
			 resources.ApplyResources(this, "$this");
			 this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			 this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(243)))));
			 this.BackgroundImage = null;
			 this.CancelButton = this.loginCancelButton;
			 this.Controls.Add(this.AutoLoginCheckBox);
			 this.Controls.Add(this.RemPwdCheckBox);
			 this.Controls.Add(this.RemIdCheckBox);
			 this.Controls.Add(this.textBox1);
			 this.Controls.Add(this.loginPictureBox);
			 this.Controls.Add(this.loginRegLinkLabel);
			 this.Controls.Add(this.loginForgetLinkLabel);
			 this.Controls.Add(this.loginCancelButton);
			 this.Controls.Add(this.loginButton);
			 this.Controls.Add(this.loginPwdTextBox);
			 this.Controls.Add(this.loginUserTextBox);
			 this.Controls.Add(this.loginPwdLabel);
			 this.Controls.Add(this.loginUserLabel);
			 this.Font = null;
			 this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			 this.MaximizeBox = false;
			 this.Name = "LoginForm";
			 ((System.ComponentModel.ISupportInitialize)(this.loginPictureBox)).EndInit();
			 this.ResumeLayout(false);
			 this.PerformLayout();

		}
		#endregion
	}
}
