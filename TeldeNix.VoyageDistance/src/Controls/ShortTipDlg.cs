/*
 * A reusable modal replacement for MessageBox. Show records the requested button set, fills the
 * text and optional caption, then positions, shows and labels okButton, noButton and cancelButton
 * and picks the icon image before calling ShowDialog. okButton stands for OK or Yes depending on
 * that set, so the click handlers and ProcessCmdKey read _currMsgBoxButton to decide which
 * DialogResult to set. Button labels come from the shared ResourcesConfigure, looked up on each
 * Show.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using TeldeNix.VoyageDistance.Configure.Systems;
    using TeldeNix.VoyageDistance.Utils;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ShortTipDlg : Form
    {
        /// <summary>
        /// Read once when the dialog is created; Show uses it to fetch the localised OK, Cancel,
        /// Yes and No labels by their Constants keys.
        /// </summary>
        private ResourcesConfigure _resConf = SystemConfigure.Instance().ResConf;
        private IContainer components;
        private Button okButton;
        private Button cancelButton;
        private TextBox textBox;
        private PictureBox pictureBox;
        private Button noButton;
        private MessageBoxButtons _currMsgBoxButton;

        public ShortTipDlg()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes and positions come from the form's resources through ApplyResources. Show later
        /// moves the buttons along X only, keeping each Y. Enter is bound to okButton and Esc to
        /// cancelButton, whose own DialogResult of Cancel ends the modal loop even without its
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ShortTipDlg));
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.textBox = new TextBox();
            this.pictureBox = new PictureBox();
            this.noButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            base.SuspendLayout();
            this.okButton.BackgroundImage = Properties.Resources.button1;
            manager.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.BackgroundImage = Properties.Resources.button1;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            this.textBox.BackColor = Color.FromArgb(0xed, 0xee, 0xf3);
            this.textBox.BorderStyle = BorderStyle.None;
            manager.ApplyResources(this.textBox, "textBox");
            this.textBox.ForeColor = SystemColors.InfoText;
            this.textBox.Name = "textBox";
            this.pictureBox.BackgroundImage = Properties.Resources.MI_info;
            manager.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.noButton.BackgroundImage = Properties.Resources.button1;
            manager.ApplyResources(this.noButton, "noButton");
            this.noButton.Name = "noButton";
            this.noButton.UseVisualStyleBackColor = true;
            this.noButton.Click += new EventHandler(this.noButton_Click);
            this.AcceptButton = this.okButton;
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0xed, 0xee, 0xf3);
            this.CancelButton = this.cancelButton;
            base.Controls.Add(this.noButton);
            base.Controls.Add(this.pictureBox);
            base.Controls.Add(this.textBox);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.Name = "ShortTipDlg";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>	
        /// 显示提示窗口
        /// </summary>
        public DialogResult Show(string text)
        {
            // Defaults: the title stays as it is, with an OK button and the info icon.
            return this.Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 显示提示窗口
        /// </summary>
        public DialogResult Show(string text, string cap, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Kept so the click handlers and hotkeys can map okButton to OK or Yes, and noButton
            // to No.
            _currMsgBoxButton = buttons;
            // The previous text is replaced, not appended, so one instance can be shown again with
            // a new message.
            textBox.Text = text;
            // An empty caption keeps the current title.
            if (cap != "") this.Text = cap;
            //位置

            if (buttons == MessageBoxButtons.OK)
            {
                // Centred horizontally. For example, a client width of 300 and a button width of
                // 75 give x = (300 - 75) / 2 = 112.
                okButton.Location = new Point((this.ClientSize.Width - this.okButton.Width) / 2, okButton.Location.Y);
                // Visibility is set in every branch because a reused instance keeps whatever an
                // earlier Show left visible.
                noButton.Visible = false;
                cancelButton.Visible = false;

                okButton.Text = _resConf.GetString(Constants.S_Ok);
            }
            // The four checks are separate ifs and at most one matches. A value such as
            // RetryCancel or AbortRetryIgnore matches none, so positions, visibility and labels
            // stay as an earlier call left them.
            if (buttons == MessageBoxButtons.OKCancel)
            {
                // Two buttons with a 4 px gap: (300 - 150 - 4) / 2 = 73, so the second button sits
                // at 73 + 75 + 4 = 152.
                okButton.Location = new Point((this.ClientSize.Width - this.okButton.Width * 2 - 4) / 2, okButton.Location.Y);
                // Cancel takes the second slot, one button width plus the 4 px gap to the right of
                // okButton.
                cancelButton.Location = new Point(okButton.Location.X + 4 + okButton.Width, okButton.Location.Y);
                noButton.Visible = false;
                cancelButton.Visible = true;

                okButton.Text = _resConf.GetString(Constants.S_Ok);
                cancelButton.Text = _resConf.GetString(Constants.S_Cancel);
            }
            if (buttons == MessageBoxButtons.YesNo)
            {
                // Same two-slot arithmetic as OKCancel, with noButton in the second slot instead
                // of cancelButton.
                okButton.Location = new Point((this.ClientSize.Width - this.okButton.Width * 2 - 4) / 2, okButton.Location.Y);
                noButton.Location = new Point(okButton.Location.X + 4 + okButton.Width, okButton.Location.Y);
                noButton.Visible = true;
                cancelButton.Visible = false;

                // okButton is relabelled Yes here; its click handler returns Yes rather than OK
                // for this set.
                okButton.Text = _resConf.GetString(Constants.S_Yes);
                noButton.Text = _resConf.GetString(Constants.S_No);
            }
            if (buttons == MessageBoxButtons.YesNoCancel)
            {
                // Three buttons with two 4 px gaps: (300 - 225 - 8) / 2 = 33, then 112, then 191.
                okButton.Location = new Point((this.ClientSize.Width - this.okButton.Width * 3 - 8) / 2, okButton.Location.Y);
                noButton.Location = new Point(okButton.Location.X + 4 + okButton.Width, okButton.Location.Y);
                cancelButton.Location = new Point(noButton.Location.X + 4 + noButton.Width, okButton.Location.Y);
                noButton.Visible = true;
                cancelButton.Visible = true;

                okButton.Text = _resConf.GetString(Constants.S_Yes);
                noButton.Text = _resConf.GetString(Constants.S_No);
                cancelButton.Text = _resConf.GetString(Constants.S_Cancel);
            }

            // Information shares Asterisk's value, and Hand and Stop share Error's. Any other icon
            // keeps the image already shown.
            if (icon == MessageBoxIcon.Asterisk)
            {
                // The image is assigned on every matching call, so an icon left from an earlier
                // Show is replaced.
                pictureBox.BackgroundImage = Properties.Resources.MI_info;
            }
            else if (icon == MessageBoxIcon.Question)
            {
                pictureBox.BackgroundImage = Properties.Resources.MI_query;
            }
            else if (icon == MessageBoxIcon.Error)
            {
                pictureBox.BackgroundImage = Properties.Resources.MI_error;
            }
            // Blocks until a handler sets DialogResult or the user closes the window. Closing a
            // modal form from the title bar yields Cancel.
            return this.ShowDialog();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The two checks cover disjoint sets, so exactly one assignment runs for the four
            // supported sets.
            if (_currMsgBoxButton == MessageBoxButtons.OK || _currMsgBoxButton == MessageBoxButtons.OKCancel)
                this.DialogResult = DialogResult.OK;
            if (_currMsgBoxButton == MessageBoxButtons.YesNo || _currMsgBoxButton == MessageBoxButtons.YesNoCancel)
                this.DialogResult = DialogResult.Yes;
            // Setting DialogResult already ends the modal loop, and Close makes the form hide.
            // ShowDialog then returns the value set above.
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void noButton_Click(object sender, EventArgs e)
        {            
            if (_currMsgBoxButton == MessageBoxButtons.YesNo || _currMsgBoxButton == MessageBoxButtons.YesNoCancel)
                this.DialogResult = DialogResult.No;
            this.Close();
        }       

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // keyData includes modifiers, so only plain C, O, N and Y match here; C and N only
            // while their buttons show. The key still goes on to the base handler afterwards.
            if (msg.Msg == 0x100) // WM_KEYDOWN
            {
                switch (keyData)
                {
                    case Keys.C:
                        if (cancelButton.Visible)
                            cancelButton_Click(null, null);
                        break;
                    // O and Y both act on okButton whatever the set, so Y in an OK dialog returns
                    // OK and O in a Yes/No dialog returns Yes.
                    case Keys.O:
                        okButton_Click(null, null);
                        break;
                    case Keys.N:
                        if (noButton.Visible)
                            noButton_Click(null, null);
                        break;
                    case Keys.Y:
                        okButton_Click(null, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
