/*
 * Keeps the application's current status message and a bounded list of warnings, through one
 * instance created on first use. Every posted message goes through the LastMessage setter. An
 * informational message is also kept as the last info message. A message replaces the current one
 * only if it compares greater than or equal to it, and an accepted warning is added to the warning
 * list. The nested MsgList reports removals and clearing back to its owner, which falls back to
 * the newest remaining warning or to the last info message. Each accepted message raises
 * MessageChanged.
 */
using System;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Utils;
using System.Collections.Generic;
using TeldeNix.VoyageDistance.Configure.Systems;

namespace TeldeNix.VoyageDistance.Message
{
    public class MessageManager
    {
        #region field

        private static MessageManager _msgManager;

        private MsgList<ResultMessage> _warnMsgStack;

        private ResultMessage _lastInfoMessage;

        private ResultMessage _lastMessage;

        public class MsgList<T>
        {
            /// <summary>
            /// Holds at most MaxDepth items, default 10, dropping the oldest first.
            /// </summary>
            private int _maxDepth=10;
            /// <summary>
            /// 栈最大深度
            /// </summary>
            public int MaxDepth
            {
                get { return _maxDepth; }
                set 
                {
                    // Lowering the depth trims from the front: with 8 items and MaxDepth set to 5,
                    // the three oldest are removed, and the owner is not told.
                    if (value < _mList.Count)
                    {
                        while (value < _mList.Count)
                        {
                            _mList.RemoveAt(0);
                        }
                    }
                    _maxDepth = value; 
                }
            }

            private List<T> _mList = new List<T>();
            public List<T> MList
            {
                get { return _mList; }
                // Replacing the list skips the depth limit until the next Add or MaxDepth change.
                set { _mList = value; }
            }
            private MessageManager _owner;
            public MsgList(MessageManager owner)
            {
                _owner = owner;
            }

            public void Add(T msg)
            {
                // The oldest entry is dropped without calling OnDeleteMessage, so a warning pushed
                // out this way can still be _lastMessage.
                if (_mList.Count >= MaxDepth)
                    _mList.RemoveAt(0);
                _mList.Add(msg);
            }
            public void RemoveAt(int index)
            {

                // An out-of-range index removes nothing, but the emptiness check below still runs,
                // so RemoveAt on an empty list still calls OnMssageClear.
                if (index >= 0 && index < _mList.Count)
                {
                    T msg = _mList[index];
                    _mList.RemoveAt(index);
                    if (_owner != null)
                        _owner.OnDeleteMessage(this, msg);
                }
                if (_mList.Count == 0 && _owner != null)
                    _owner.OnMssageClear(this);
            }

            public void Clear()
            {
                this._mList.Clear();
                // The owner is notified even when the list was already empty.
                if (_owner != null)
                    _owner.OnMssageClear(this);
            }

            public T[] ToArray()
            {
                return _mList.ToArray();
            }

            public bool Contains(T msg)
            {
                return this.MList.Contains(msg);
            }
            public void Remove(T item)
            {
                int index = this.MList.IndexOf(item);
                if (index != -1)
                    RemoveAt(index);
            }

            public T this[int index]
            {
                get { return this.MList[index]; }
                set { this.MList[index] = value; }
            }

            public int Count
            {
                get { return this.MList.Count; }
            }

            /// <summary>
            /// Returns default(T), which is null for ResultMessage, when the list is empty.
            /// </summary>
            public T LastOne()
            {
                if (MList.Count == 0)
                    return default(T);
                return this.MList[this.MList.Count - 1];
            }
        }
        #endregion

        #region ctor

        private MessageManager()
        {
            // Installs the shared description provider on ResultMessage when the manager is first
            // built.
            ResultMessage._desProvider = MsgDesResourceProvider.Instance();
            _warnMsgStack = new MsgList<ResultMessage>(this);
        }

        #endregion

        #region properties

        /// <summary>
        /// 系统状态码
        /// </summary>
        public ResultMessage.SystemCodeType SysStatus
        {
            get { return ResultMessage.SystemCodeType.INFO; }           
        }

        /// <summary>
        /// 系统状态描述
        /// </summary>
        public string SysStatus_disp
        {
            get { return ""; }
        }

        /// <summary>
        /// 警告信息队列
        /// </summary>
        public int WarnMsgStackDepth
        {
            get{return _warnMsgStack.MaxDepth ;}
            set 
            {
                // Goes through MaxDepth, which trims the list if the new depth is smaller.
                if (_warnMsgStack.MaxDepth != value)
                    _warnMsgStack.MaxDepth = value;
            }
        }
        public MsgList<ResultMessage> WarnMsgStack
        {
            get { return _warnMsgStack; }
            set { _warnMsgStack = value; }
        }
        /// <summary>
        /// 最后一条消息
        /// </summary>
        public ResultMessage LastInfoMessage
        {
            get { return _lastInfoMessage; }
            set 
            {
                // Null is replaced by a new ready message, so once set this is never null; before
                // the first set it is null.
                if (value == null)
                    _lastInfoMessage = new ResultMessage(Constants.RUNNING_REDAY);
                else
                    _lastInfoMessage = value;
            }
        }
        /// <summary>
        /// 最后一条消息
        /// </summary>
        public ResultMessage LastMessage
        {
            get
            {
                return _lastMessage;
            }
            set
            {
                // Null or Success messages are also remembered as the last info message; null
                // goes on as the ready message that takes its place.
                if (value == null || value.CodeType == ResultMessage.SystemCodeType.INFO)
                {
                    LastInfoMessage = value;
                    value = LastInfoMessage;
                }
                // Uses ResultMessage's >= operator. A message that compares lower than the current
                // one is dropped entirely: it is not stored, not listed and not announced.
                if(_lastMessage==null||value>=_lastMessage)
                {
                    // Only accepted WARNING messages go on the list, which may push out its oldest
                    // entry.
                    if (value.CodeType == ResultMessage.SystemCodeType.WARNING)
                        this._warnMsgStack.Add(value);
                    _lastMessage = value;
                    this.OnMessageChanged(value);
                }
            }
        }

        #endregion

        #region method

        public static MessageManager Instance()
        {
            if (_msgManager == null)
            {
                _msgManager = new MessageManager();
            }
            return _msgManager;
        }

        /// <summary>
        /// 发送一条消息
        /// </summary>
        /// <param name="resMsg"></param>
        public void PostMessage(ResultMessage resMsg)
        {
            // All posting goes through the LastMessage setter and its ranking rules.
            this.LastMessage = resMsg;
        }
        /// <summary>
        /// 发送一条消息
        /// </summary>
        /// <param name="code"></param>
        /// <param name="info">|0格式($arg0|$arg1)|1格式{$arg0|$arg1}</param>
        public void PostMessage(string code, string info)
        {
            PostMessage(new ResultMessage(code, info));
        }
        /// <summary>
        /// 删除一条消息
        /// </summary>
        /// <param name="resMsg"></param>
        private void DeleteMessage(ResultMessage resMsg)
        {
            // Removal goes through MsgList.RemoveAt, which calls back OnDeleteMessage and, if the
            // list empties, OnMssageClear.
            if (this.WarnMsgStack.Contains(resMsg))
                this.WarnMsgStack.Remove(resMsg);
        }

        /// <summary>
        /// 刷新最后一条消息
        /// </summary>
        public void RefreshMessage()
        {
            // Raises MessageChanged again for the current message without changing it; nothing
            // happens before the first post.
            if (this._lastMessage != null)
            {
                this.OnMessageChanged(this._lastMessage);
            }
        }
        /// <summary>
        /// 响应消息清空事件
        /// </summary>
        /// <param name="sender"></param>
        private void OnMssageClear(Object sender)
        {
            if (sender == _warnMsgStack)
            {
                // If RemoveAt emptied the list, OnDeleteMessage has already set _lastMessage to
                // null when the removed warning was current, so the info message is accepted.
                // After Clear, _lastMessage is unchanged and the >= check decides.
                this.LastMessage = LastInfoMessage;
            }
        }
        #endregion


        #region Event
        public event MessageChangedEventHandler MessageChanged;
        private void OnMessageChanged(ResultMessage resMsg)
        {
            if (MessageChanged != null)
            {
                // A new MessageEventArgs is built for each notification.
                this.MessageChanged(new MessageEventArgs(resMsg));
            }
        }
        private void OnDeleteMessage(Object sender, Object msg)
        {
            // If the deleted warning was current, the newest remaining warning becomes current, or
            // null when none remain. This sets the field directly, so no MessageChanged is raised.
            if (sender == _warnMsgStack && _lastMessage == (ResultMessage)msg)
            {
                _lastMessage = _warnMsgStack.LastOne();
            }
        }
        #endregion

        #region temp

        public void ShowTipMessage(string code,string info)
        {
            ResultMessage resMsg = new ResultMessage(code, info);
        }
        #endregion

    }
}
