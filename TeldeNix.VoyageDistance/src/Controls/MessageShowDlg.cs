/*
 * Shows one shared dialog that pages through a list of result messages. It displays each message's
 * name and description and an optional detail list. Setting MsgList resets the position to 0 and
 * calls ValidateButtons, which refreshes the buttons and text, or hides the dialog when the
 * position is out of range. The back, next and ignore buttons change the position or the list and
 * then revalidate. Closing through OK or the window's close button exits the application when the
 * current message is an ERROR. The ShowTip overloads either fill this dialog or show a ShortTipDlg
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Configure.Systems;
using static TeldeNix.VoyageDistance.Message.MessageManager;

namespace TeldeNix.VoyageDistance.Controls
{
    public partial class MessageShowDlg : Form
    {
        /// <summary>
        /// Reached only through Instance. The close event is routed to HideDlg, and language
        /// resources are applied once, at creation.
        /// </summary>
        private MessageShowDlg()
        {
            InitializeComponent();

            // 客户的时候，点击关闭按钮则关闭Form
            FormClosed += new FormClosedEventHandler(MessageShowDlg_FormClosed);

            this.SwitchLanguage();
        }

        /// <summary>
        /// Shared instance, created on the first call to Instance.
        /// </summary>
        private static MessageShowDlg _dlg = null;

        private System.Drawing.Rectangle _listRect = default(System.Drawing.Rectangle);

        /// <summary>
        /// Pixel height added to or removed from the form when the detail list is shown or hidden.
        /// </summary>
        private int _listHeight = 160;

        /// <summary>
        /// 单例
        /// </summary>
        /// <returns></returns>
        public static MessageShowDlg Instance()
        {
            if (_dlg == null)
            {
                _dlg = new MessageShowDlg();
            }

            return _dlg;
        }

        /// <summary>
        /// 根据消息类型显示／隐藏按钮
        /// </summary>
        private void ValidateButtons()
        {
            // With no valid current message, HideDlg only hides the form, since its own range
            // check fails the same way.
            if (MsgList == null || CurrIndex < 0 || CurrIndex >= MsgList.Count || MsgList.Count == 0)
            {
                this.HideDlg();
                return;
            }

            // With three messages at index 0, back and next are both shown, back disabled, next
            // enabled. Ignore appears only for ASK messages, and the mail button is hidden for TIP
            // messages.
            ResultMessage msg = MsgList[CurrIndex];

            // 显示或隐藏回退／向前按钮
            backButton.Visible = nextButton.Visible = MsgList.Count > 1;

            // 第一条消息，回退按钮被禁用
            backButton.Enabled = _currIndex > 0;

            // 最后一条消息，向前按钮被禁用
            nextButton.Enabled = _currIndex < MsgList.Count - 1;

            // 询问
            ignoreButton.Visible = msg.CodeType == ResultMessage.SystemCodeType.ASK;

            // 提示
            sendMail.Visible = msg.CodeType != ResultMessage.SystemCodeType.TIP;

            msgTip.FuncName = msg.Name;
            msgTip.FuncDes = msg.Description;

            // Cleared first so the details of the previous message do not stay in the list.
            infoListBox.Items.Clear();
            if (msg.InfoList != null)
            {
                infoListBox.Items.AddRange(msg.InfoList.ToArray());
            }

            ShowDetailCheckBox();
        }

        /// <summary>
        /// 发送email
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sendMail_Click(object sender, EventArgs e)
        {
            // Sends the current message's text to the support address with the subject "FeedBack".
            ResultMessage msg = MsgList[CurrIndex];
            if (msg != null)
            {
                MainForm.SendMail(TeldeNix.VoyageDistance.Utils.WWWService.SupportEmail, "FeedBack", msg.ToString(), "");
            }
        }

        #region 操作

        private void backButton_Click(object sender, EventArgs e)
        {
            // Back is disabled at index 0 and next at the last index, so through the buttons the
            // index stays in range.
            _currIndex--;

            this.ValidateButtons();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            _currIndex++;

            this.ValidateButtons();
        }

        private void ignoreButton_Click(object sender, EventArgs e)
        {
            // The index stays put, so the following message takes its place. Removing the last
            // one, e.g. index 1 of 2, leaves the index equal to Count, and ValidateButtons hides
            // the dialog.
            MsgList.RemoveAt(CurrIndex);

            ValidateButtons();
        }

        #endregion

        public MsgList<ResultMessage> MsgList
        {
            get
            {
                return this._msgList;
            }
            set
            {
                // A null or empty list hides the form. The index is still reset to 0, and
                // ValidateButtons then runs HideDlg as well.
                _msgList = value;
                if (value == null || value.Count == 0)
                {
                    this.Hide();
                }

                _currIndex = 0;
                this.ValidateButtons();
            }
        }

        private bool IsMsgInfoListEmpty
        {
            get
            {
                // True when there is no valid current message or that message has no detail lines.
                return MsgList == null || CurrIndex < 0 || CurrIndex >= MsgList.Count || MsgList[CurrIndex].IsInfoListEmpty;
            }
        }

        private MsgList<ResultMessage> _msgList;

        public int CurrIndex
        {
            get { return _currIndex; }
            // Setting the index does not refresh the display; the buttons and text update only on
            // the next ValidateButtons call.
            set { _currIndex = value; }
        }

        #region 窗体事件

        private int _currIndex;

        /// <summary>
        /// 点击了叉叉按钮，hide Form
        /// Show的时候Hide了会导致这个方法被调用，导致下一个ShowWindow的时候，不在该显示该窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessageShowDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the window goes through HideDlg, so an ERROR message still ends the
            // application.
            this.HideDlg();
        }

        private void MessageShowDlg_Load(object sender, EventArgs e)
        {
            // The form opens collapsed, then the detail checkbox is matched to the current
            // message.
            ShowInfoList(false);
            ShowDetailCheckBox();
        }

        private void detailCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            ShowInfoList(detailCheckBox.Checked);
        }

        /// <summary>
        /// 显示／隐藏详细信息列表，并调整窗体高度
        /// </summary>
        /// <param name="b"></param>
        private void ShowInfoList(bool b)
        {
            // Shrinks only if the client area minus 160 still reaches below the checkbox's top.
            // With a client height of 300 and a checkbox at Y 120, 140 > 120 shrinks; expanding
            // always adds 160.
            if (!b)
            {
                infoListBox.Visible = false;
                if (ClientSize.Height - _listHeight > detailCheckBox.Location.Y)
                {
                    this.Height -= _listHeight;
                }
            }
            else
            {
                this.Height += _listHeight;
                infoListBox.Visible = true;
            }
        }

        /// <summary>
        /// 没有详细信息时隐藏详细信息选择框
        /// </summary>
        private void ShowDetailCheckBox()
        {
            // Changing Checked raises CheckedChanged, which calls ShowInfoList with the list's
            // current visibility.
            detailCheckBox.Checked = infoListBox.Visible;
            if (IsMsgInfoListEmpty)
            {
                detailCheckBox.Visible = false;
                return;
            }

            detailCheckBox.Visible = true;
        }

        #endregion

        #region 客户调用提示信息

        /// <summary>
        /// 点击OK，关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Goes through HideDlg, so OK on an ERROR message exits the application.
            this.HideDlg();
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.HideDlg();
        }

        /// <summary>
        /// 根据Msg类型判断关闭还是退出进程
        /// </summary>
        private void HideDlg()
        {
            // An ERROR message ends the application instead of only hiding the dialog.
            if (MsgList == null || CurrIndex < 0 || CurrIndex >= MsgList.Count || MsgList.Count == 0)
            {
                this.Hide();
                return;
            }

            ResultMessage msg = MsgList[CurrIndex];
            if (msg.CodeType == ResultMessage.SystemCodeType.ERROR)
            {
                System.Windows.Forms.Application.Exit();
                return;
            }

            this.Hide();
        }

        /// <summary>
        /// 为Dialog增加消息提示的消息列表或单个消息对象
        /// </summary>
        /// <param name="msg"></param>
        public void SetMessage(ResultMessage msg)
        {
            // Wraps the single message in a new list. Assigning it through the property resets the
            // index and refreshes the dialog.
            MsgList<ResultMessage> msgList = new MsgList<ResultMessage>(null);
            msgList.Add(msg);

            this.MsgList = msgList;
        }

        #endregion

        #region 国际化
        /// <summary>
        /// 国际化
        /// </summary>
        public void SwitchLanguage()
        {
            // Loads text for this form in the configured language.
            SystemConfigure conf = SystemConfigure.Instance();
            LocaleUtil.SetLang(conf.Language, this, typeof(MessageShowDlg));
        }

        #endregion

        #region 提供系统编码表调用

        /// <summary>
        /// 以模式对话框显示当前消息
        /// </summary>
        private void ShowTip()
        {
            // Hides mail and ignore for this path, then blocks as a modal dialog until the form is
            // hidden.
            this.sendMail.Visible = this.ignoreButton.Visible = false;
            this.ShowDialog();
        }

        /// <summary>
        /// 解析Code查找其对应name和description，然后调用设置提示框
        /// 兼容。
        /// </summary>
        /// <param name="code">系统编码＋小操作编码</param>
        public void ShowTip(string code)
        {
            string name;
            string des;
            // 从资源文件里面查找
            MsgDesResourceProvider res = MsgDesResourceProvider.Instance();
            // Name and description come from the resource provider; an unknown code shows a short
            // "not exists" note instead.
            if (!res.GetMessage(code, out name, out des))
            {
                //“Code{0}不存在！ ”
                ShortTipDlg tip = new ShortTipDlg();
                tip.Show(string.Format("Code {0} not exists!", code));
                return;
            }

            ShortTipDlg tip1 = new ShortTipDlg();
            tip1.Show(des, name, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 系统里面图层那边的错误都是通过这个方法提示的
        /// </summary>
        /// <param name="code"></param>
        /// <param name="info">MessageBox.Show()的text参数就是info</param>
        public void ShowTip(string code, string info)
        {
            // Empty or null info falls back to the resource lookup; otherwise a message built from
            // code and info is shown modally in this dialog.
            if (string.IsNullOrEmpty(info))
            {
                this.ShowTip(code);

                return;
            }

            ResultMessage msg = new ResultMessage(code, info);
            this.SetMessage(msg);
            this.ShowTip();
        }

        /// <summary>
        /// 系统里面图层那边的错误都是通过这个方法提示的
        /// </summary>
        /// <param name="code"></param>
        public DialogResult ShowTip(string code, MessageBoxButtons bnt, MessageBoxIcon icon)
        {
            string name;
            string des;
            // 从资源文件里面查找
            MsgDesResourceProvider res = MsgDesResourceProvider.Instance();
            if (!res.GetMessage(code, out name, out des))
            {
                //“Code{0}不存在！ ”
                ShortTipDlg tip = new ShortTipDlg();
                tip.Show(string.Format("Code {0} not exists!", code));
                // An unknown code returns Cancel after the note is shown; otherwise the
                // ShortTipDlg result is passed back.
                return DialogResult.Cancel;
            }

            ShortTipDlg tip1 = new ShortTipDlg();
            return tip1.Show(des, name, bnt, icon);
        }

        /// <summary>
        /// 系统里面图层那边的错误都是通过这个方法提示的
        /// </summary>
        /// <param name="msg">MessageBox.Show()的text参数就是msg</param>
        /// <param name="cap"></param>
        public DialogResult ShowTip(string msg, string cap, MessageBoxButtons bnt, MessageBoxIcon icon)
        {
            // Passes the text and caption straight to a new ShortTipDlg and returns its result.
            ShortTipDlg tip = new ShortTipDlg();
            return tip.Show(msg, cap, bnt, icon);
        }
        #endregion
    }
}
