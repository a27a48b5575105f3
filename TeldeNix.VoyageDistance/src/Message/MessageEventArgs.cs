/*
 * Carries one ResultMessage to MessageChanged handlers. MessageManager makes a new instance for
 * each notification, and the delegate passes the arguments alone, with no sender.
 */
using System;
using TeldeNix.Utilities;

namespace TeldeNix.VoyageDistance.Message
{
    public delegate void MessageChangedEventHandler(MessageEventArgs e);

    /// <summary>
    /// 消息事件参数
    /// </summary>
    public class MessageEventArgs:EventArgs
    {
        #region field

        /// <summary>
        /// 消息实例
        /// </summary>
        private ResultMessage _resMsg;
        public ResultMessage ResMsg
        {
            get { return _resMsg; }
            set { _resMsg = value; }
        }

        #endregion
        public MessageEventArgs(ResultMessage msg)
        {
            _resMsg = msg;
        }
    }
}
