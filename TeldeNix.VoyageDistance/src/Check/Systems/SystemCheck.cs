/*
 * Runs the application's system checks through one shared instance. Check runs only the network
 * test: it asks the web-service proxy for a status and passes back the ResultMessage, or null when
 * the proxy reports nothing. A separate file check compares the files named in the release file
 * against the system path. That check does not return its findings; it posts them as a
 * ResultMessage through the message manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using TeldeNix.Utilities;
using TeldeNix.Utilities.WebService;
using TeldeNix.VoyageDistance.Configure;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.WebService;

namespace TeldeNix.VoyageDistance.Check.Systems
{
    /// <summary>
    /// 单例模式
    /// </summary>
    public class SystemCheck
    {
        /// <summary>
        /// The file check reports through this manager, so callers receive its findings as a posted
        /// message and not as a return value.
        /// </summary>
        MessageManager _msgMgr = MessageManager.Instance();
        static SystemCheck systemCheck;

        /// <summary>
        /// 私有化，不允许new出来
        /// </summary>
        SystemCheck()
        {
        }

        /// <summary>
        /// Lazily created singleton, not thread-safe.
        /// </summary>
        public static SystemCheck Instance()
        {
            if (systemCheck == null)
            {
                systemCheck = new SystemCheck();
            }
            return systemCheck;
        }

        /// <summary>
        /// 系统检查方法，检查具体项目，都通过返回null，否则返回ResultMessage对象
        /// </summary>
        /// <returns></returns>
        public object Check()
        {
            // The proxy's ResultMessage, or null, is returned unchanged, so null means the check
            // passed.
            return NetWorkCheck();
        }

        /// <summary>
        /// 检查系统文件
        /// 如果系统文件缺失或被修改，发送结果消息
        /// </summary>
        void SystemFilesCheck()
        {
            // An empty code means no problem was found, and a message is posted only after a check
            // sets it.
            String resultcode = "";
            List<String> resultString = new List<string>(); 
            //查找版本信息文件，如果不存在则记录错误信息
            String releaseFile = Constants.RELEASE_FILE;
            // The release file path is relative, so it resolves against the current directory
            // rather than SystemPath.
            if (!File.Exists(releaseFile))
            {
                resultcode = Constants.RELEASE_NOTEXISTS;
                resultString.Add(String.Format(Constants.SF_FileNotExist, releaseFile));
            }
            else
            {
                ProductInfo productInfo = new ProductInfo();
                productInfo.Load(releaseFile);
                // CheckFiles returns the names of listed files that differ or are missing under
                // SystemPath; an empty collection means every file matched.
                Collection<String> changedFiles=productInfo.CheckFiles(SystemConfigure.Instance().SystemPath);
                if (changedFiles.Count > 0)
                {
                    resultcode = Constants.SYSTEMFILE_INCORRECT;
                    // All changed files share one result code, so two modified files give one
                    // message with two lines.
                    foreach (String f in changedFiles)
                    {
                        resultString.Add(String.Format(Constants.SF_FileModifiedOrDelete, f));
                    }
                }
            }
            // A missing release file skips the per-file comparison, so only one of the two codes
            // is ever reported.
            if (resultcode != "")
                _msgMgr.PostMessage(new ResultMessage(resultcode, resultString));
        }

        /// <summary>
        /// 网络状态检测
        /// </summary>
        /// <returns></returns>
        object NetWorkCheck()
        {
            SystemConfigure sysConfigure = SystemConfigure.Instance();
            List<string> tmpProcStr = new List<string>();
            WebServiceManager webSvcManager = WebServiceManager.Instance();
            WSRequestProxy wsProxy = WSRequestProxy.Instance();
            // The proxy result is cast to ResultMessage, so any other non-null type throws here.
            ResultMessage resultmessage = (ResultMessage)wsProxy.NetworkStatusTest();
            // A null result from the proxy means the network is reachable, and null is returned to
            // the caller.
            if (resultmessage != null)
            {
                return resultmessage;
            }
            return null;
        }
    }
}
