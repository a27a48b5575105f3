/*
 * Represents a result or error message identified by a code string, carrying info lines and a
 * stack trace text. Name and Description come from the shared static provider when it knows the
 * code, and otherwise from values set directly. Severity comes from the fourth character of the
 * code. The comparison operators order messages by that severity, and ToString lays all parts out
 * as indented text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TeldeNix.Utilities
{
    public class ResultMessage
    {
        #region 静态成员
        /// <summary>
        /// 读取错误信息的方法
        /// </summary>
        public static IMessageDescribeProvider _desProvider = null;

        #region 错误代码成员
        /// <summary>
        /// 系统错误的提示代码类型
        /// </summary>
        public enum SystemCodeType
        {
            /// <summary>
            /// Lower values mean higher severity; the comparison operators rely on this order.
            /// </summary>
            ERROR   = 0,
            WARNING = 1,
            INFO    = 2,
            ASK     = 3,
            TIP     = 4
        }

        #endregion
        #endregion

        #region 变量
        /// <summary>
        /// Stays null when the message is built with the code-only constructor, until InfoList is
        /// set.
        /// </summary>
        private List<string>_infoList;
        private string _name = "";
        private string _description = "";
        private string _systemCode = "";
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="code">错误代码</param>
        public ResultMessage(string code)
        {
            SystemCode = code;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="code">错误代码</param>
        /// <param name="list">错误信息</param>
        public ResultMessage(string code, List<string> list)
        {
            SystemCode = code;
            _infoList = list;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="code">错误代码</param>
        /// <param name="list">错误信息</param>
        /// <param name="stacktrack">错误栈</param>
        public ResultMessage(string code, List<string> list, string stacktrack):this(code,list)
        {
            // Runs after the two-argument constructor has set the code and the list.
            _stackTrack = stacktrack;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="code">错误代码</param>
        /// <param name="str">错误信息</param>
        public ResultMessage(string code, string str)
        {
            SystemCode = code;
            _infoList = new List<string>();
            _infoList.Add(str);
        }
        #endregion

        #region 属性定义

        /// <summary>
        /// 返回错误信息的名称定义
        /// </summary>
        public string Name
        {
            get
            {
                string msgName;
                // A provider hit overwrites the stored name, so a value set through the setter is
                // replaced whenever the provider knows the code. On a miss the stored value stays.
                if(_desProvider != null && _desProvider.GetMessageName(SystemCode, out msgName))
                {
                    _name = msgName;
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// 返回错误信息的具体描述
        /// </summary>
        public string Description
        {
            get
            {
                string msgDescription;
                if(_desProvider != null && _desProvider.GetMessageDescription(SystemCode, out msgDescription))
                {
                    _description = msgDescription;
                }
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// 系统代码定义
        /// </summary>
        public string SystemCode
        {
            get
            {
                return _systemCode;
            }
            set
            {
                _systemCode = value;
            }
        }

        /// <summary>
        /// 系统代码类型枚举的定义
        /// </summary>
        public SystemCodeType CodeType
        {
            get
            {
                // The fourth character of the code must be a digit: a shorter code throws
                // IndexOutOfRangeException and a non-digit throws FormatException. A fourth
                // character of 1 gives WARNING, 0 gives ERROR and any other digit gives INFO, so
                // ASK and TIP are never produced here.
                int type = int.Parse(SystemCode[3].ToString());
                if (type == 0)
                {
                    return SystemCodeType.ERROR;
                }
                if (type == 1)
                {
                    return SystemCodeType.WARNING;
                }
                return SystemCodeType.INFO;
            }
        }

        /// <summary>
        /// 系统提示信息
        /// </summary>
        public List<string> InfoList
        {
            get
            {
                return _infoList;
            }
            set
            {
                _infoList = value;
            }
        }

        private string _stackTrack = "";
        /// <summary>
        /// 错误栈
        /// </summary>
        public string StackTrack
        {
            get
            {
                return _stackTrack;
            }
            set
            {
                _stackTrack = value;
            }
        }

        /// <summary>
        /// 查询信息是否为空
        /// </summary>
        public bool IsInfoListEmpty
        {
            get
            {
                // A list whose first entry is an empty string counts as empty, even if later
                // entries have text.
                return _infoList == null || _infoList.Count < 1 || _infoList[0] == "";
            }
        }
        #endregion

        #region 函数定义

        #region 判断大小的两个运算符重载
        /// <summary>
        /// &gt;= reads as "at least as severe": ERROR (0) &gt;= WARNING (1) is true because 0 &lt;=
        /// 1. Both operands must be non-null.
        /// </summary>
        public static bool operator >= (ResultMessage resMsg1, ResultMessage resMsg2)
        {
            return resMsg1.CodeType <= resMsg2.CodeType;
        }

        public static bool operator <= (ResultMessage resMsg1, ResultMessage resMsg2)
        {
            return resMsg1.CodeType >= resMsg2.CodeType;
        }

        /// <summary>
        /// 判断是否相等，重载了Object类中的Equals方法
        /// </summary>
        /// <param name="obj">判断对象</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // This class has no == overload, so this is reference equality, and two messages with
            // the same code are not equal.
            return (this == obj);
        }
        #endregion

        #region 输出函数重载
        /// <summary>
        /// Name and Description are read here through the provider, so the text reflects the
        /// provider's current entries.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("        SystemCode: {0}\r\n        CodeName: {1}\r\n        Description: \r\n        {2}\r\n\r\n        Infomation:\r\n"
                        , SystemCode, Name, Description));
            if (InfoList != null)
            {
                for (int i = 0; i < InfoList.Count; i++)
                {
                    sb.Append("\r\n        ").Append(InfoList[i]);
                }
            }
            sb.Append("StackTrack:\r\n        ").Append(StackTrack);
            return sb.ToString();
        }
        #endregion
        #endregion
    }
}
