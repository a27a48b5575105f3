/*
 * Looks up a message's name and description in the resource configuration, keyed by the message
 * code plus a fixed suffix for each. It is used through one instance created on first use.
 * GetMessage succeeds only when both lookups succeed.
 */
using System.Text;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Configure.Systems;

namespace TeldeNix.VoyageDistance.Message
{
    /// <summary>
    /// 消息资源
    /// </summary>
    public class MsgDesResourceProvider : IMessageDescribeProvider
    {
        #region field

        /// <summary>
        /// Holds the ResConf object that SystemConfigure held when this provider was first created.
        /// </summary>
        private ResourcesConfigure _resConf = SystemConfigure.Instance().ResConf;

        private static MsgDesResourceProvider _provider;

        #endregion

        #region ctor

        private MsgDesResourceProvider() { }

        #endregion

        #region method

        public static MsgDesResourceProvider Instance()
        {
            if (_provider == null)
            {
                _provider = new MsgDesResourceProvider();
            }

            return _provider;
        }

        #region IMessageDescribe 成员

        /// <summary>
        /// 获得消息定义信息
        /// </summary>
        /// <param name="code">消息码</param>
        /// <returns></returns>
        public bool GetMessage(string code, out string name, out string des)
        {
            name = des = "";
            // The && stops early: if the name lookup fails, des stays "" and no description lookup
            // is made.
            return GetMessageName(code, out name) && GetMessageDescription(code, out des);
        }

        #endregion

        #region IMessageDescribe 成员

        public bool GetMessageName(string code, out string name)
        {
            name = "";
            // Only the empty code fails; a null code gets through, and null plus the suffix gives
            // the suffix alone as the key.
            if (code == "")
                return false;

            name = _resConf.GetString(code + Constants.MSG_NAME);
            // Returns true whenever a lookup was made, whatever GetString gave back.
            return true;
        }

        #endregion

        #region IMessageDescribe 成员

        public bool GetMessageDescription(string code, out string des)
        {
            des = "";
            if (code == "")
                return false;
            // Same key rule as GetMessageName, with the description suffix.
            des = _resConf.GetString(code + Constants.MSG_DES);
            return true;
        }

        #endregion       
        #endregion
    }
}
