/*
 * Routes the program's calls to the voyage web service through one shared instance. Init first
 * asks the configured services address for the current service and site addresses. It stores them
 * in SystemConfigure and WWWService, then binds a Voyage SOAP client through WebServiceManager.
 * UserLogin runs Init on demand and saves the returned session id, which the voyage and distance
 * requests then send. Each request copies product, edition and locale into a request object and
 * calls WebServiceManager.Invoke with an operation name. Failures become ResultMessages posted to
 * MessageManager or tips shown by MessageShowDlg, and callers see null or false.
 */
using System;
using System.Net;
using System.Web.Services.Protocols; 
using System.Windows.Forms;
using System.Collections.Generic;

using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.VDWebService1;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.Utilities.WebService;

namespace TeldeNix.VoyageDistance.WebService
{
    /// <summary>
    /// webservice proxy, to message result list
    /// </summary>
    public class WSRequestProxy
    {
        private static WSRequestProxy _wsReqProxy;

        #region attris

        /// <summary>
        /// Both managers are fetched once, when the proxy is built.
        /// </summary>
        private WebServiceManager _wsMgr = WebServiceManager.Instance();
        private SystemConfigure sysConf = SystemConfigure.Instance();
        

        private WSRequestProxy()
        {

        }
      
        #endregion

        #region Generic method

        private string Product_id
        {
            get { return Constants.PRODUCT_ID; }
        }
        private string Eidtion_id
        {
            get { return Constants.EDITION_ID; }
        }
        private string Locale
        {
            // The configured language with hyphens turned into underscores, e.g. zh-CN is sent as
            // zh_CN.
            get { return sysConf.Language.Replace('-', '_'); }
        }
        private string Session_id
        {
            // Empty until UserLogin succeeds and stores the id returned by the server.
            get { return sysConf.Session_id; }
        }
       
        public static WSRequestProxy Instance()
        {
             if (_wsReqProxy == null)
            {
                _wsReqProxy = new WSRequestProxy();
            }
             return _wsReqProxy;
        }
         /// <summary>
         /// Posts any exception under the response-timeout key, with the request name added to the
         /// stack trace text.
         /// </summary>
         private void DisposeException(Exception e, string req)
        {
            List<string> prms = new List<string>();
            string code = Constants.SSW_ResponseTimeOut;

            prms.Add(string.Format("  Message: {0}", e.Message));
            string strack = string.Format("Request:{0} \nStackTrace:{1}", req, e.StackTrace);
            MessageManager.Instance().PostMessage(new ResultMessage(code, prms, strack));
        }
        private void DisposeResultMessage(ResultMessage msg)
        { }
        #endregion

        #region init web service

        public object NetworkStatusTest()
        {
            // Uses the proxy from SystemConfigure.
            return NetworkStatusTest(sysConf.Proxy);
        }
        /// <summary>
        /// test if network is available
        /// if not ready, return the ResultMessage to show msg page
        /// </summary>
        /// <returns></returns>
        public object NetworkStatusTest(HttpProxy proxy)
        {
            try
            {
                // Probes a fixed public address through the given proxy; only a WebException is
                // turned into a result, and other exceptions reach the caller.
                _wsMgr.NetworkStatusTest("http://www.baidu.com", proxy);
            }
            catch (WebException e)
            {
                string errorKey = "";
                WebExceptionStatus status = e.Status;
                List<string> prms = new List<string>();
                errorKey = Constants.NETWORK_FAILUE;
                prms.Add(string.Format("  Status: {0}", status));
                prms.Add(string.Format("  Message: {0}", e.Message));
                return new ResultMessage(errorKey, prms, string.Format("TrackTrace: {0}", e.StackTrace));
            }
            // Null means the probe succeeded; callers test for a ResultMessage.
            return null;
        }

        public object Init(SoapHttpClientProtocol services, string xsdlUrl, string serviceUrl, HttpProxy proxy)
        {
            try
            {
                // Returns null on success, or a ResultMessage describing the WebException, which
                // the caller must post itself.
                _wsMgr.Init(services, xsdlUrl, serviceUrl, proxy);
            }
            catch (WebException e)
            {
                string errorKey = Constants.CONNECT_FAILURE;
                WebExceptionStatus status = e.Status;
                List<string> prms = new List<string>();

                // Any other status is reported as a connection failure, since a message with an
                // empty key can't be posted.
                if (status == WebExceptionStatus.ConnectFailure)
                {
                    errorKey = Constants.CONNECT_FAILURE;
                }
                else if (status == WebExceptionStatus.ProtocolError)
                {
                    errorKey = Constants.PROTOCAL_ERROR;
                }
                prms.Add(string.Format("  Status: {0}", status));
                prms.Add(string.Format("  Message: {0}", e.Message));
                return new ResultMessage(errorKey, prms, string.Format("TrackTrace: {0}", e.StackTrace));
            }

            return null;
        }

        /// <summary>
        /// find current web service address in online url, if exist, replace start capcity
        /// and call the init(services) method
        /// </summary>
        public bool Init()
        {
            // The first phase fills the address fields and the second binds the SOAP client. Each
            // phase posts its own failure message and returns false, so a false result has already
            // been reported.
            WSRequestProxy wsProxy = WSRequestProxy.Instance();
            SystemConfigure sysConf = SystemConfigure.Instance();
            MessageManager msgMgr = MessageManager.Instance();
            string sOnlineurl;
            string sVDserviceUrl;
            string homepage;
            string portListlocation;
            string registerlocation;
            string loginlocation;
            string downloadpath;
            string faqlocation;
            string applyforadvlocation;
            string applyforagentlocation;
            string salephone;
            string saleemail;
            string supportemail;
            try
            {
                // One call returns every address as an out value; they are written to
                // configuration only after it succeeds, so a failed attempt leaves the earlier
                // values in place.
                _wsMgr.NetworkStatusTest(sysConf.ServicesUrl, sysConf.Proxy, out sOnlineurl,
                    out sVDserviceUrl,out homepage,out registerlocation,out loginlocation,
                    out applyforagentlocation,out applyforadvlocation,out faqlocation,out downloadpath,
                    out portListlocation,out salephone,out saleemail,out supportemail);
                sysConf.OnlineUrl = sOnlineurl;
                // The second phase reads VDserviceUrl, so this assignment must stay ahead of it.
                sysConf.VDserviceUrl = sVDserviceUrl;
                //信息中心
                WWWService.HomePageUrl = homepage;
                WWWService.RegisterPageUrl = registerlocation;
                WWWService.LoginPageUrl = loginlocation;
                WWWService.ApplyForAgent = applyforagentlocation;
                WWWService.ApplyForAdv = applyforadvlocation;
                WWWService.FaqPageUrl = faqlocation;
                WWWService.DownLoadPageUrl = downloadpath;
                WWWService.PortPageUrl = portListlocation;
                WWWService.SalePone = salephone;
                WWWService.SaleEmail = saleemail;
                WWWService.SupportEmail = supportemail;
               
            }
            catch (WebException webex)
            {
                // Any failure here is reported under the response-timeout key regardless of
                // status.
                string errorKey = Constants.SSW_ResponseTimeOut;
                WebExceptionStatus status = webex.Status;
                List<string> prms = new List<string>();

                prms.Add(string.Format("  Status: {0}", status));
                prms.Add(string.Format("  Message: {0}", webex.Message));
                ResultMessage resultMsg = new ResultMessage(errorKey, prms,
                    string.Format("TrackTrace: {0}", webex.StackTrace));
                msgMgr.PostMessage(resultMsg);
                return false;
            }

            try
            {
                // Second phase: binds the Voyage SOAP client to the service URL just received.
                // The overload returns its WebException as a ResultMessage instead of throwing.
                ResultMessage initMsg = (ResultMessage)wsProxy.Init(new VDWebService1.Voyage(),
                    sysConf.VDServicesXsdlUrl, sysConf.VDserviceUrl, sysConf.Proxy);
                // A non-null result carries the WebException the overload caught.
                if (initMsg != null)
                {
                    msgMgr.PostMessage(initMsg);
                    return false;
                }
            }
            catch (WebException webex)
            {
                string errorKey = "";
                WebExceptionStatus status = webex.Status;
                List<string> prms = new List<string>();

                if (status == WebExceptionStatus.ConnectFailure)
                {
                    errorKey = Constants.CONNECT_FAILURE;
                }
                else if (status == WebExceptionStatus.ProtocolError)
                {
                    errorKey = Constants.PROTOCAL_ERROR;
                }
                prms.Add(string.Format("  Status: {0}", status));
                prms.Add(string.Format("  Message: {0}", webex.Message));
                ResultMessage resultMsg = new ResultMessage(errorKey, prms,
                    string.Format("TrackTrace: {0}", webex.StackTrace));

                msgMgr.PostMessage(resultMsg);
                return false;
            }
            return true;
        }
        #endregion

        #region dispose imformation

        /// <summary>
        /// The same report as DisposeException, plus the WebException status line; public, unlike
        /// DisposeException.
        /// </summary>
        public void DisposeResposeTimeOut(WebException e,string req)
        {
            List<string> prms = new List<string>();
            string code = Constants.SSW_ResponseTimeOut;

            prms.Add(string.Format("  Status: {0}", e.Status));
            prms.Add(string.Format("  Message: {0}", e.Message));
            string strack = string.Format("Request:{0} \nStackTrace:{1}",req, e.StackTrace);
            MessageManager.Instance().PostMessage(new ResultMessage(code, prms, strack));
        }
        #endregion
        #region invoke mothed

        /// <summary>
        /// Each of the three lookups calls the service only when WebServiceManager is ready. A null
        /// result covers both a service that isn't ready and any exception, which is swallowed
        /// without a message.
        /// </summary>
        public Object InvokeReqNotice()
        {
            NoticeReqVO reqVo = new NoticeReqVO();
            reqVo.product_id = Product_id;
            reqVo.edition_id = Eidtion_id;
            reqVo.locale = Locale;
            try
            {
                if (_wsMgr.IsReady)
                 return _wsMgr.Invoke(reqVo, "reqNotice");
               }
            catch (Exception)
            {
               
            }
            return null;
        }
        public Object InvokeReqAgent(string portid)
        {
            AgentReqVO reqVo = new AgentReqVO();
            reqVo.product_id = Product_id;
            reqVo.edition_id = Eidtion_id;
            reqVo.locale = Locale;
            // The port id is sent in port_cd.
            reqVo.port_cd = portid;
            try
            {
                if(_wsMgr.IsReady)
                return _wsMgr.Invoke(reqVo, "reqAgentInfo");
            }

            catch (Exception)
            {
                
            }
            return null;
        }
        public Object InvokeReqAdv()
        {
            AdvReqVO reqVo = new AdvReqVO();
            reqVo.product_id = Product_id;
            reqVo.edition_id = Eidtion_id;
            reqVo.locale = Locale;
            try
            {
                if(_wsMgr.IsReady)
                   return _wsMgr.Invoke(reqVo, "reqAdvInfo");
            }

            catch (Exception)
            {
                
            }
            return null;
        }

        public event SessionTimeOutEventHanlder SessionTimeOut;
        /// <summary>
        /// Turns a server error code into a message key and shows it. 10412 is shown as 10411, a
        /// code such as 10118 becomes SS_10118, and an empty code uses the generic
        /// response-exception key.
        /// </summary>
        private void DisposeServerErrorMsg(string code)
        {
            MessageShowDlg msgShow = MessageShowDlg.Instance();
            string msgkey = "";
            if (code == "10412")
            {
                code = "10411";
            }
            if (code != "")
            {
                msgkey = "SS_" + code;
            }
            else
            {
                msgkey = Constants.PVW_RESPONSEEXCEPTION;
            }
            string message, tip;
            MsgDesResourceProvider msgResource = MsgDesResourceProvider.Instance();
            msgResource.GetMessageName(Constants.S_Tip, out tip);
            msgResource.GetMessageName(msgkey, out message);
            if (msgkey == Constants.SS_10118)
            {
                // This message has a placeholder, filled with sysConf.Limittimes from the last
                // login.
                message = String.Format(message, sysConf.Limittimes);
            }
            msgShow.ShowTip(message, tip, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The key matching Constants.SS_10116 also raises SessionTimeOut after the tip is
            // shown.
            if(msgkey==Constants.SS_10116)
            {
                if (SessionTimeOut != null)
                {
                    SessionTimeOut();
                }
            }
        }


        public bool UserLogin(string username, string password, string mac)
        {
            AuthReqVO reqVo = new AuthReqVO();
            reqVo.product_id = Product_id;
            reqVo.edition_id = Eidtion_id;
            reqVo.locale = Locale;
            reqVo.password = password;
            reqVo.user_id = username;
            reqVo.mac_addr = mac;
            try
            {
                // Logging in triggers service setup when it hasn't happened yet; Init has already
                // posted its own message when it fails.
                if (!_wsMgr.IsReady)
                {
                    if (!Init())
                    {
                         return false;
                    }
                   
                }
               
                    AuthMsgVO msgVo = (AuthMsgVO)_wsMgr.Invoke(reqVo, "doAuthorization");
                    // A succ of 0 is a server-side refusal: its code is shown and nothing is
                    // stored.
                    if (msgVo.succ == 0)
                    {
                        //处理服务端返回的异常
                        DisposeServerErrorMsg(msgVo.msg_code);//System error,please try again later. 10412
                        return false;

                    }
                    
                    //记录每次登陆后的回话id
                    sysConf.UserName = username;
                    sysConf.UserPsw = password;
                    sysConf.CurrMac = mac;
                    // Session_id is read back by every later voyage and distance request.
                    sysConf.Session_id = msgVo.sessionId;
                    sysConf.Prompt_day =msgVo.prompt_day;
                    sysConf.Expire_days =msgVo.expire_days;
                    sysConf.License_type = msgVo.license_type_cd;
                    sysConf.Limittimes =msgVo.limittimes;
                    return true;
                
            }
            catch (WebException e)
            {
                // Network errors and all other errors are posted through separate helpers, and the
                // method returns false in both cases.
                DisposeResposeTimeOut(e, "doAuthorization");
            }
            catch (Exception e)
            {
                DisposeException(e, "doAuthorization");
            }
            return false;
        }

        public void UserLogout(string username, string sessionId)
        {
            // Sent without checking readiness; any exception is swallowed and the reply isn't
            // inspected, so logout never reports a failure.
            LogOutReqVO reqVo = new LogOutReqVO();
            reqVo.product_id = Product_id;
            reqVo.edition_id = Eidtion_id;
            reqVo.locale = Locale;
            reqVo.user_id = username;
            reqVo.sessionid = sessionId;

            try
            {
                LogOutMsgVO msgVo = (LogOutMsgVO)_wsMgr.Invoke(reqVo, "doLogOut");
            }
            catch
            {
            }
        }

        public Object InvokeRequestVoyage(string[] portids, string rpid,string oldrpid,
            string rps, string rpidx)
        {
           
            // The tip title is loaded before the try so every handler below can use it.
            string tip = "";
            MsgDesResourceProvider msgResProvider = MsgDesResourceProvider.Instance();
            msgResProvider.GetMessageName(Constants.S_Tip, out tip);
           

            try
            {
                // Route arguments map onto request fields: portids to pointList, rpidx to leg,
                // rpid to rp_id, oldrpid to orig_rp_id and rps to rpgroup.
                VoyageReqVO reqVo = new VoyageReqVO();
                reqVo.product_id = Product_id;
                reqVo.edition_id = Eidtion_id;
                reqVo.locale = Locale;
                reqVo.sessionid = Session_id;
                reqVo.pointList = portids;
                reqVo.leg = rpidx;
                reqVo.rp_id = rpid;
                reqVo.orig_rp_id = oldrpid;
                reqVo.rpgroup = rps;
                VoyageMsgVO msgVo = (VoyageMsgVO)_wsMgr.Invoke(reqVo, "reqVoyage");
                // A refused request is shown through DisposeServerErrorMsg and yields null, the
                // same as a failure.
                if (msgVo.succ == 0)
                {
                    //处理服务端返回的异常
                    DisposeServerErrorMsg(msgVo.msg_code);//System error,please try again later. 10412
                    return null;
                }
                return msgVo;

            }
            catch (System.IO.IOException ioe)
            {
                // File and network errors are shown directly as a tip with their own text.
                MessageShowDlg.Instance().ShowTip(ioe.Message,
                tip,MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            catch (WebException wex)
            {
                MessageShowDlg.Instance().ShowTip(wex.Message,
                tip, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return null;
            }
            catch (System.Reflection.TargetInvocationException)
            {
                // Reflection invocation failures show a fixed tip instead of the exception text.
                MessageShowDlg.Instance().ShowTip(Constants.TIP_TagertInvokeException);
                return null; 
            }
            catch (System.Exception e)
            {
                // Anything else is posted as a request-exception ResultMessage carrying its stack
                // trace.
                ResultMessage msg = new ResultMessage(Constants.PVW_REQUESTEXCEPTION,
                string.Format("  Message: {0}", e.Message));
                msg.StackTrack=e.StackTrace;
                MessageManager.Instance().PostMessage(msg);
                return null;
              
            }
           

        }

        public object InvokeRequestDesignVoyage(string point_set,string portid_set,string portposition_set)
        {
            string tip = "";
            MsgDesResourceProvider msgResProvider = MsgDesResourceProvider.Instance();
            msgResProvider.GetMessageName(Constants.S_Tip, out tip);
            
            // The coordinate, port and position sets are each passed as a single string; the
            // session id comes from the last successful login.
            DistanceReqVO reqVo = new DistanceReqVO();
            reqVo.coordinate_set = point_set;
            reqVo.port_set = portid_set;
            reqVo.position_set = portposition_set;
            reqVo.product_id = Product_id;
            reqVo.edition_id = Eidtion_id;
            reqVo.locale = Locale;
            reqVo.sessionid = Session_id;

            try
            {
                DistanceMsgVO msgVo = (DistanceMsgVO)_wsMgr.Invoke(reqVo, "reqDistanceInfo");
                // The same refusal handling as reqVoyage: a zero succ shows the server message and
                // returns null.
                if (msgVo.succ == 0)
                {
                    //处理服务端返回的异常
                    DisposeServerErrorMsg(msgVo.msg_code);//System error,please try again later. 10412

                    return null; 
                }
                return msgVo;
                
            }
            catch (WebException wex)
            {
                // WebException and IOException are unrelated types, so the order of these two
                // handlers doesn't change which one runs.
                MessageShowDlg.Instance().ShowTip(wex.Message,
                tip, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            catch (System.IO.IOException ioe)
            {
                MessageShowDlg.Instance().ShowTip(ioe.Message,
                tip, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
           
            catch (System.Reflection.TargetInvocationException)
            {
                MessageShowDlg.Instance().ShowTip(Constants.TIP_TagertInvokeException);
                return null;
            }
            catch (System.Exception e)
            {
                ResultMessage msg = new ResultMessage(Constants.PVW_REQUESTEXCEPTION,
                    string.Format("  Message: {0}", e.Message));
                msg.StackTrack = e.StackTrace;
                MessageManager.Instance().PostMessage(msg);
                return null;

            }
        }
        #endregion
    }
}
