/*
 * A single shared manager sends SOAP calls through a WebServiceProxy helper and holds the client
 * those calls run on. Init reads the WSDL, stores the client and points it at the service URL. The
 * Invoke overloads then call a named method on that client through the helper, so Init must come
 * first; IsReady tells whether it has. Proxy settings live in the helper and are set through the
 * pass-through properties, or copied by SetWebProxy, which each method taking an HttpProxy runs
 * before its request.
 */
using System;
using System.Reflection;

namespace TeldeNix.Utilities.WebService
{
    /// <summary>
    /// WebService通讯管理类
    /// </summary>
    public class WebServiceManager
    {

        /// <summary>
        /// True once an Init call has stored a client; it does not check that the service can be
        /// reached.
        /// </summary>
        public bool IsReady { get { return (_services == null) ? false : true; } }

        public bool UseHttpProxy { get { return _proxy.UseHttpProxy; } set { _proxy.UseHttpProxy = value; } }
        public bool BypassProxyOnLocal { get { return _proxy.BypassProxyOnLocal; } set { _proxy.BypassProxyOnLocal = value; } }
        public string ProxyAddress { get { return _proxy.ProxyAddress; } set { _proxy.ProxyAddress = value; } }
        public string ProxyPort { get { return _proxy.ProxyPort; } set { _proxy.ProxyPort = value; } }
        public bool CheckUser { get { return _proxy.CheckUser; } set { _proxy.CheckUser = value; } }
        public string ProxyUser { get { return _proxy.ProxyUser; } set { _proxy.ProxyUser = value; } }
        public string ProxyPassword { get { return _proxy.ProxyPassword; } set { _proxy.ProxyPassword = value; } }
        public string ProxyRegion { get { return _proxy.ProxyRegion; } set { _proxy.ProxyRegion = value; } }

        /// <summary>
        /// Holds every proxy setting and performs the WSDL reads, downloads and reflective calls;
        /// the properties above read and write straight through to it.
        /// </summary>
        WebServiceProxy _proxy = new WebServiceProxy();

        static WebServiceManager _wsManager;

        System.Web.Services.Protocols.SoapHttpClientProtocol _services = null;

        private WebServiceManager() {}

        /// <summary>
        /// Creates the one instance on first use. The constructor is private, so this is the only
        /// way to get an instance.
        /// </summary>
        public static WebServiceManager Instance()
        {
            if (_wsManager == null)
                _wsManager = new WebServiceManager();
            return _wsManager;
        }

        public void Init(System.Web.Services.Protocols.SoapHttpClientProtocol services, string wsdlUrl, 
            string serviceUrl)
        {
            try
            {
                // The WSDL is read before the client is stored, so if the read throws, _services
                // and IsReady keep their earlier state.
                _proxy.ReadWsdl(wsdlUrl);
                _services = services;
                _services.Url = serviceUrl;
            }
            catch (System.Net.WebException we)
            {
                throw we;
            }
        }

        public void Init(System.Web.Services.Protocols.SoapHttpClientProtocol services, string wsdlUrl,
            string serviceUrl, HttpProxy proxy)
        {
            try
            {
                // Proxy settings are applied first so that the WSDL read below already goes
                // through them.
                SetWebProxy(proxy);
                _proxy.ReadWsdl(wsdlUrl);
                _services = services;
                _services.Url = serviceUrl;
            }
            catch (System.Net.WebException we)
            {
                throw we;
            }
        }

        /// <summary>
        /// 设置代理属性
        /// </summary>
        /// <param name="proxy">代理对象</param>
        public void SetWebProxy(HttpProxy proxy)
        {
            // When the proxy is off, only the address and port are cleared; the bypass flag, user
            // and password keep their earlier values. When CheckUser is off, the earlier
            // credentials are likewise kept.
            _proxy.UseHttpProxy = proxy.UseHttpProxy;
            if (proxy.UseHttpProxy)
            {
                _proxy.ProxyAddress = proxy.ProxyAddress;
                _proxy.ProxyPort = proxy.ProxyPort;
                _proxy.BypassProxyOnLocal = proxy.BypassProxyOnLocal;
                _proxy.CheckUser = proxy.CheckUser;
                if (proxy.CheckUser)
                {
                    _proxy.ProxyUser = proxy.ProxyUser;
                    _proxy.ProxyPassword = proxy.ProxyPassword;
                    _proxy.ProxyRegion = proxy.ProxyRegion;
                }
            }
            else
            {
                _proxy.ProxyAddress = "";
                _proxy.ProxyPort = "";
            }

        }

        /// <summary>
        /// Success is reported by returning true; a failed download comes out as a WebException,
        /// never as false.
        /// </summary>
        public bool NetworkStatusTest(string url, HttpProxy proxy)
        {
            try
            {
                SetWebProxy(proxy);
                // try down load wsdl string
                _proxy.GetWsdl(url);
                return true;
            }
            catch (System.Net.WebException we)
            {
                throw we;
            }
        }

        public bool NetworkStatusTest(string url, HttpProxy proxy, out string onlineurl, out string vdservice, out string homepage,
            out string regpage, out string loginpage, out string agentapply, out string advapply, out string faqpage, out string downpage,
            out string portinfo, out string salephone, out string saleemail, out string supportemail)
        {
            try
            {
                SetWebProxy(proxy);
                // The response is read as plain text, one value per line in this fixed order. If
                // it has fewer lines, the remaining outputs are null, because ReadLine returns
                // null at the end.
                string res = _proxy.GetWsdl(url);
                System.IO.StringReader sr = new System.IO.StringReader(res);
                onlineurl = sr.ReadLine();
                vdservice = sr.ReadLine();
                homepage = sr.ReadLine();
                regpage = sr.ReadLine();
                loginpage = sr.ReadLine();
                agentapply = sr.ReadLine();
                advapply = sr.ReadLine();
                faqpage = sr.ReadLine();
                downpage = sr.ReadLine();
                portinfo = sr.ReadLine();
                salephone = sr.ReadLine();
                saleemail = sr.ReadLine();
                supportemail = sr.ReadLine();
                sr.Close();
                sr = null;
                return true;
            }
            catch (System.Net.WebException we)
            {
                throw we;
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        public bool DownLoadFile(string src, string des, HttpProxy proxy)
        {
            try
            {
                SetWebProxy(proxy);
                // Applies the proxy settings, then returns whatever the helper's DownLoad reports
                // for copying src to des.
                return _proxy.DownLoad(src, des);
            }
            catch (System.Net.WebException we)
            {
                throw we;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 调用服务接口
        /// </summary>
        /// <param name="param">传输参数</param>
        /// <returns>返回对象</returns>
        public object Invoke(ServiceParameter param)
        {
            // Only an empty Taskkey is rejected. A new ServiceParameter() starts with "" and fails
            // here until a key is set, while a null Taskkey passes this check.
            if (param.Taskkey=="" )
                throw new Exception("Taskkey is null, invoking failure. ");
            try
            {
                // Calls the client's VoyageDistance method by name, with the whole
                // ServiceParameter as its single argument.
                return _proxy.Invoke(_services, "VoyageDistance", new object[] {  param });
            }
            catch (System.Reflection.TargetInvocationException te)
            {
                throw te;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public object Invoke(object vdvoyageReqVO)
        {
            try
            {
                // Calls the client's reqVoyage method. Unlike the overload below, a
                // TargetInvocationException is rethrown as it is, without unwrapping an inner
                // WebException.
                return _proxy.Invoke(_services, "reqVoyage", new object[] { vdvoyageReqVO });
            }
            catch (System.Reflection.TargetInvocationException te)
            {
                throw te;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public object Invoke(object vdvoyageReqVO, string sername)
        {
            try
            {
                return _proxy.Invoke(_services, sername, new object[] { vdvoyageReqVO });
            }
            catch (System.Reflection.TargetInvocationException te)
            {
                // Unwraps a network failure from the reflective call so that callers can catch
                // WebException directly, as they do for the other network methods.
                if (te.InnerException is System.Net.WebException)
                    throw (System.Net.WebException)te.InnerException;
                throw te;
            }
            catch (System.Net.WebException we)
            {
                throw we;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

    /// <summary>
    /// 通讯参数对象
    /// </summary>
    [Serializable]
    public class ServiceParameter
    {
        /// <summary>
        /// Starts empty, which Invoke(ServiceParameter) rejects, so a key must be set before the
        /// object is sent.
        /// </summary>
        string _taskkey = "";

        object _parameter;

        public string Taskkey { get { return _taskkey; } set { _taskkey = value; } }

        public object Parameter { get { return _parameter; } set { _parameter = value; } }

        public ServiceParameter() { }

        public ServiceParameter(string taskkey, object parameter)
        {
            this._taskkey = taskkey;
            this._parameter = parameter;
        }
    }
}
