/*
 * Shows the login dialog, fills it from the shared SystemConfigure, checks the name and password
 * through UserCheck and saves the remember/auto-login choices on success. A remembered password is
 * never shown: the box holds a six-asterisk placeholder, and the stored encrypted value is used
 * unless the user edits the box, which clears it. A successful login sets DialogResult to OK; a
 * failed one keeps the form open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Check.User;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.Utilities.Encrypt;
using TeldeNix.Utilities;

namespace TeldeNix.VoyageDistance.login
{
	/// <summary>
	/// Summary description for LoginForm.
	/// </summary>
	public partial class LoginForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared configuration holding the DES-encrypted remembered name and password and the
		/// auto-login flag as "1" or "0".
		/// </summary>
		private TeldeNix.VoyageDistance.Configure.Systems.SystemConfigure sysConf = TeldeNix.VoyageDistance.Configure.Systems.SystemConfigure.Instance();
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label loginUserLabel;
		private System.Windows.Forms.Label loginPwdLabel;
		private System.Windows.Forms.TextBox loginUserTextBox;
		private System.Windows.Forms.TextBox loginPwdTextBox;
		private System.Windows.Forms.Button loginButton;
		private System.Windows.Forms.Button loginCancelButton;
		private System.Windows.Forms.LinkLabel loginForgetLinkLabel;
		private System.Windows.Forms.LinkLabel loginRegLinkLabel;
		private System.Windows.Forms.PictureBox loginPictureBox;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.CheckBox RemIdCheckBox;
		private System.Windows.Forms.CheckBox RemPwdCheckBox;
		private System.Windows.Forms.CheckBox AutoLoginCheckBox;

		public LoginForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Controls must exist before the language is applied and the saved values are loaded.
			SwitchLanguage();
			Init();
		}
		private void Init()
		{
			if (sysConf.Name != "")
			{
				loginUserTextBox.Text = DES.DecryptString(sysConf.Name,
					Constants.VD_KEY);
				RemIdCheckBox.Checked = true;
			}
			else
			{
				loginUserTextBox.Text = "";
				RemIdCheckBox.Checked = false;
			}

			if (sysConf.Pwd != "")
			{
				// The placeholder stands for the saved password. Setting it raises TextChanged,
				// but since the text equals the placeholder the saved value is kept.
				loginPwdTextBox.Text = "******";
				RemPwdCheckBox.Checked = true;
			}
			else
			{
				loginPwdTextBox.Text = "";
				RemPwdCheckBox.Checked = false;
			}
			if (sysConf.Autologin == "1")
			{
				AutoLoginCheckBox.Checked = true;
			}
			else
			{
				AutoLoginCheckBox.Checked = false;
			}
		}
		private void SwitchLanguage()
		{
			SystemConfigure sysconf = SystemConfigure.Instance();
			LocaleUtil.SetLang(sysconf.Language, this, typeof(LoginForm));
		}

		/// <summary>
		/// 登录按钮事件处理
		/// </summary>
		private void loginButton_Click(object sender, System.EventArgs e)
		{
			MessageShowDlg dlg = MessageShowDlg.Instance();
			//用戶名、密碼不能爲空檢驗
			if(loginUserTextBox.Text==null || loginUserTextBox.Text.Trim()=="")
			{
				dlg.ShowTip(Constants.MFW_NAMENULL);
				return;
			}
			if(loginPwdTextBox.Text==null || loginPwdTextBox.Text.Trim()=="")
			{
				dlg.ShowTip(Constants.MFW_PASSWORDNULL);
				return;
			}

			// With a saved password the decrypted stored hash is sent as is; otherwise the MD5 of
			// the typed, trimmed text is used, so both paths pass a hashed value to Login.
			string pwd = sysConf.Pwd != "" ? DES.DecryptString(sysConf.Pwd,Constants.VD_KEY) : MD5.SimpleEncode(loginPwdTextBox.Text.Trim(),true);//获取加密的密碼
			string name = loginUserTextBox.Text.Trim();
			string regMacStr= NetUtil.GetFirstLocalMac();
			if (Login(name,pwd))
			{
				// Settings are written only after a successful check; unticked boxes clear the
				// stored name or password.
				if(RemIdCheckBox.Checked)
					sysConf.Name = DES.EncryptString(name,Constants.VD_KEY);
				else
					sysConf.Name = "";

				if(RemPwdCheckBox.Checked)
					sysConf.Pwd = DES.EncryptString(pwd,Constants.VD_KEY);
				else 
					sysConf.Pwd = "";
				if (AutoLoginCheckBox.Checked)
				{
					sysConf.Autologin = "1";
				}
				else
					sysConf.Autologin = "0";

				sysConf.SaveConfigure();
				// Setting DialogResult closes a form shown with ShowDialog and hands OK back to
				// the caller.
				DialogResult = DialogResult.OK;//验证成功返回登录OK
			}
			else
				return;//验证不成功不关闭登录窗口
		}
		/// <summary>
		/// 登陆系统，登陆成功返回true
		/// 
		/// 使用用户名、加密后的密码和本机MAC地址进行用户验证
		/// </summary>
		public bool Login(string name,string pwd)
		{
			string regMacStr= NetUtil.GetFirstLocalMac();
			// The user check also receives the first local MAC address, and its result is cast to
			// bool.
			return (bool)UserCheck.Instance().Check(name,pwd,regMacStr);
		}
		/// <summary>
		/// 取消登录
		/// </summary>
		private void loginCancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void loginRegLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Utils.WWWService.GoRegisterPage();
		}

		//跳轉到忘記密碼页面
		private void loginForgetLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Utils.WWWService.GoGetPasswordPage();
		}

		private void loginPictureBox_Click(object sender, System.EventArgs e)
		{
			Utils.WWWService.GoHomePage();
		}

		private void userTypeCheckBox_Click(object sender, System.EventArgs e)
		{
		}


		private void AutoLoginCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (AutoLoginCheckBox.Checked)
			{
				// Ticking auto-login forces both remember boxes on; unticking it leaves them as
				// they are.
				RemIdCheckBox.Checked = RemPwdCheckBox.Checked = true;
			}
		}

		/// <summary>
		/// 修改密码
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void loginPwdTextBox_TextChanged(object sender, EventArgs e)
		{
			//保存的密码改动后就清空密码
			if(sysConf.Pwd != "" && loginPwdTextBox.Text != "******")
			{
			  // Any edit away from the placeholder drops the saved password, so the next click
			  // hashes the typed text instead.
			  sysConf.Pwd = "";
			}
		}
	}
}
