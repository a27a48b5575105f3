/*
 * Holds the text, link target, control kind and anchor for one label, and builds instances through
 * Create. Create returns null for empty text; the two-argument form picks LinkLabel when a URL is
 * given and Lable otherwise, while the three-argument form takes the kind as given. Click_Event is
 * a public handler field that this class only stores.
 */
using System;
using System.Windows.Forms;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// 标签
    /// </summary>
    public class LabelInfo
    {
        #region enmu

        /// <summary>
        /// 控件类型
        /// </summary>
        public enum LabelType
        {
            Lable,
            LinkLabel
        }

        /// <summary>
        /// Label的划分
        /// </summary>
        public enum LabelAnchor
        {
            /// <summary>
            /// 从左到右
            /// </summary>
            Left,
            /// <summary>
            /// 中间部分
            /// </summary>
            Middle,
            /// <summary>
            /// 从右到左
            /// </summary>
            Right
        }
        #endregion


        #region field

        /// <summary>
        /// 指定Label的相对样式
        /// </summary>
        internal LabelAnchor CtrlAnchor
        {
            get { return _ctrlAnchor; }
            set { _ctrlAnchor = value; }
        }

        /// <summary>
        /// 指定Label的样式
        /// </summary>
        internal LabelType CtrlType
        {
            get { return _ctrlType; }
            set { _ctrlType = value; }
        }
        /// <summary>
        /// 上、下标签
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Link
        /// </summary>
        public string Url
        {
            get { return _url; }
            set
            {
                if (_url != value)
                {
                    _url = value;
                }
            }
        }
        /// <summary>
        /// 点击事件
        /// </summary>
        public EventHandler Click_Event;

        /// <summary>
        /// Text and Url start as "" rather than null.
        /// </summary>
        private string _text = "";
        private string _url = "";
        /// <summary>
        /// Unless set, the anchor is Left and the type is Lable, the first member of each enum;
        /// Create never sets the anchor.
        /// </summary>
        private LabelAnchor _ctrlAnchor;
        private LabelType _ctrlType;
        #endregion


        #region ctor
        /// <summary>
        /// Create("Home", "") gives a plain Lable, a non-empty url gives a LinkLabel, and empty or
        /// null text gives null, so callers must check the result.
        /// </summary>
        public static LabelInfo Create(string text, string url)
        {
            if (String.IsNullOrEmpty(text))
                return null;
            LabelType type = LabelType.Lable;
            if (!String.IsNullOrEmpty(url))
                type = LabelType.LinkLabel;
            return Create(text, url, type);
        }

        public static LabelInfo Create(string text, string url, LabelType type)
        {
            if (String.IsNullOrEmpty(text))
                return null;
            // The url is stored as given, null included, and nothing here ties the type to the
            // url.
            return new LabelInfo
            {
                Text = text,
                Url = url,
                CtrlType = type
            };
        }

        public LabelInfo()
        {
        }
        #endregion
    }
}
