/*
 * Builds a callable client for a SOAP web service at run time from its WSDL, and downloads files
 * over HTTP with optional proxy settings. ReadWsdl gets the WSDL text from a literal XML string,
 * an http(s) URL or a .wsdl file. AssemblyFromWsdl then imports that text into C# source, compiles
 * it in memory and stores the assembly. CreateInstance and Invoke use reflection on the stored
 * assembly, so ReadWsdl or AssemblyFromWsdl must run first. The proxy properties hold this class's
 * own copy of the settings that WsdlFromUrl and DownLoad apply to each request.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Web.Services.Description;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;

namespace TeldeNix.Utilities.WebService
{
    internal class WebServiceProxy
    {

        #region Attribute
        /// <summary>
        /// Set only by AssemblyFromWsdl and null until then, so CreateInstance fails if no WSDL has
        /// been loaded.
        /// </summary>
        private Assembly _ass;

        public Assembly Assembly
        {
            get { return _ass; }
        }

        /// <summary>
        /// Passed to ServiceDescriptionImporter; it only affects the generated code if it is set
        /// before the WSDL is read.
        /// </summary>
        private string _protocolName = "Soap";
        
        public string ProtocolName
        {
            get { return _protocolName; }
            set { _protocolName = value; }
        }

        /// <summary>
        /// Holds the generated source from the last AssemblyFromWsdl call. It is set before
        /// compiling, so it is available even when the build throws.
        /// </summary>
        private string _srcWSProxy = string.Empty;
        /// <summary>
        /// 动态生成的代理类的源代码
        /// </summary>
        public string SrcWSProxy
        {
            get { return _srcWSProxy; }
        }

        private bool _useHttpProxy = false;

        public bool UseHttpProxy
        {
            get { return _useHttpProxy; }
            set { _useHttpProxy = value; }
        }

        private bool _bypassProxyOnLocal = false;

        public bool BypassProxyOnLocal
        {
            get { return _bypassProxyOnLocal; }
            set { _bypassProxyOnLocal = value; }
        }

        /// <summary>
        /// Proxy IP Address
        /// </summary>
        private string _proxyAddress;

        public string ProxyAddress
        {
            get { return _proxyAddress; }
            set { _proxyAddress = value; }
        }

        /// <summary>
        /// WsdlFromUrl and DownLoad parse this text with int.Parse when the proxy is on, and a
        /// non-numeric value throws there.
        /// </summary>
        private string _proxyPort;

        public string ProxyPort
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        private bool _checkUser;

        public bool CheckUser
        {
            get { return _checkUser; }
            set { _checkUser = value; }
        }

        private string _proxyUser;

        public string ProxyUser
        {
            get { return _proxyUser; }
            set { _proxyUser = value; }
        }

        private string _proxyPassword;

        public string ProxyPassword
        {
            get { return _proxyPassword; }
            set { _proxyPassword = value; }
        }

        private string _proxyRegion;

        public string ProxyRegion
        {
            get { return _proxyRegion; }
            set { _proxyRegion = value; }
        }
        #endregion

        #region 构造函数
        public WebServiceProxy()
        {
        }

        public void ReadWsdl(string wsdlSourceName)
        {
            try
            {
                // GetWsdl decides what kind of source this is and AssemblyFromWsdl compiles the
                // result; exceptions other than WebException pass through unchanged.
                AssemblyFromWsdl(GetWsdl(wsdlSourceName));
            }
            catch (WebException webEx)
            {
                throw webEx;
            }
        }
        #endregion


        public string WsdlFromUrl(string url)
        {
            WebResponse objResponse = null;
            string strResult = "";
            StreamReader strmread = null;

            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                if (this.UseHttpProxy)
                {
                    // Credentials are added only when CheckUser is set, with ProxyRegion used as
                    // the domain.
                    WebProxy proxy = new WebProxy(this.ProxyAddress, int.Parse(this.ProxyPort));
                    if (CheckUser)
                    {
                        proxy.Credentials = new NetworkCredential(this.ProxyUser, this.ProxyPassword, this.ProxyRegion);
                    }
                    proxy.BypassProxyOnLocal = this.BypassProxyOnLocal;
                    webRequest.Proxy = proxy;
                }
                objResponse = webRequest.GetResponse();
                Stream stmResponse = objResponse.GetResponseStream();
                // The body is decoded as UTF-8, whatever charset the response declares.
                Encoding mEncode = System.Text.Encoding.GetEncoding("utf-8");
                strmread = new StreamReader(stmResponse, mEncode);
                strResult = strmread.ReadToEnd();
            }
            catch (WebException exWeb)
            {
                throw exWeb;
            }
            finally
            {
                // Closes the response and the reader on both success and failure.
                if (objResponse != null)
                    objResponse.Close();
                objResponse = null;
                if (strmread != null)
                    strmread.Close();
                strmread = null;
            }

            return strResult;
        }

        /// <summary>
        /// Returns true or throws; it never returns false. An existing file at local is truncated
        /// by FileMode.Create.
        /// </summary>
        public bool DownLoad(string url, string local)
        {
            WebResponse objResponse = null;
            FileStream fileStream = null;

            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                if (this.UseHttpProxy)
                {
                    WebProxy proxy = new WebProxy(this.ProxyAddress, int.Parse(this.ProxyPort));
                    if (CheckUser)
                    {
                        proxy.Credentials = new NetworkCredential(this.ProxyUser, this.ProxyPassword, this.ProxyRegion);
                    }
                    proxy.BypassProxyOnLocal = this.BypassProxyOnLocal;
                    webRequest.Proxy = proxy;
                }
              
                objResponse = webRequest.GetResponse();
                Stream stmResponse = objResponse.GetResponseStream();

                fileStream = new FileStream(local, FileMode.Create, FileAccess.Write);

                int n;
                byte[] bytes = new byte[1024];
                // Copies in 1 KB blocks until Read returns 0 at the end of the stream.
                while ((n = stmResponse.Read(bytes, 0, 1024)) > 0)
                {
                    fileStream.Write(bytes, 0, n);
                }

                return true;
            }
            catch (WebException exWeb)
            {
                throw exWeb;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (objResponse != null)
                    objResponse.Close();
                objResponse = null;
                if (fileStream != null)
                    fileStream.Close();
                fileStream = null;
            }
        }
        
        #region 动态生成代理
        /// <summary>
        /// 通过指定wsdl源名称，得到wsdl源代码
        /// </summary>
        /// <param name="source">wsdl源名称</param>
        /// <returns> wsdl源代码</returns>
        public string GetWsdl(string source)
        {
            // The literal check is exact and case-sensitive, so text with leading whitespace or a
            // byte-order mark goes down the file branch.
            if (source.StartsWith("<?xml version"))
            {
                return source;
            }

            if (source.StartsWith("http://") || source.StartsWith("https://"))
            {
                try
                {
                    return this.WsdlFromUrl(source);
                }
                catch (WebException exWeb)
                {
                    throw exWeb;
                }
            }
            else
            {
                return this.WsdlFromFile(source);
            }
        }

        public string WsdlFromFile(string fileFullPathName)
        {
            FileInfo fileInfo = new FileInfo(fileFullPathName);

            // The extension must be exactly .wsdl in lower case; any other file throws.
            if (fileInfo.Extension == ".wsdl")
            {
                FileStream fileStream = new FileStream(fileFullPathName, FileMode.Open, FileAccess.Read);
                StreamReader streamReader = new StreamReader(fileStream);
                string result = streamReader.ReadToEnd();
                streamReader.Close();
                return result;
            }
            else
            {
                throw new Exception("This is no a wsdl file");
            }
        }

        /// <summary>
        /// 通过wsdl字符串返回程序集
        /// </summary>
        /// <param name="strWsdl">wsdl字符串</param>
        /// <returns>程序集</returns>
        public System.Reflection.Assembly AssemblyFromWsdl(string strWsdl)
        {
            StringReader stringReader = new StringReader(strWsdl.Trim());
            XmlTextReader xmlTxtReader = new XmlTextReader(stringReader);
            // With no resolver, external references in the WSDL are not fetched while it is
            // parsed.
            xmlTxtReader.XmlResolver = null;

            //Read the stream into a Web service description
            ServiceDescription serviceDescription = ServiceDescription.Read(xmlTxtReader);
            xmlTxtReader.Close();

            //Initialize a Service Description Importer 
            CodeNamespace nameSpace = new CodeNamespace("WebServiceProxy.WebServiceAccessor");
            // Types are generated into WebServiceProxy.WebServiceAccessor, which is the prefix
            // CreateInstance adds to the requested type name.
            ServiceDescriptionImporter serviceDescriptionImporter = new ServiceDescriptionImporter();
            serviceDescriptionImporter.AddServiceDescription(serviceDescription, null, null);
            serviceDescriptionImporter.ProtocolName = _protocolName;
            serviceDescriptionImporter.Import(nameSpace, null);

            //Generate a code from the namespace using the C# code provider
            CSharpCodeProvider codeProvider = new CSharpCodeProvider();
            ICodeGenerator codeGenerator = codeProvider.CreateGenerator();

            StringBuilder sbCode = new StringBuilder();
            StringWriter strWriter = new StringWriter(sbCode);
            codeGenerator.GenerateCodeFromNamespace(nameSpace, strWriter, null);
            _srcWSProxy = sbCode.ToString();
            strWriter.Close();
            //Setup the output assembly compiler parameters
            var parameters = new CompilerParameters();
            // The generated client code needs these three libraries to compile.
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Xml.dll");
            parameters.ReferencedAssemblies.Add("System.Web.Services.dll");
            parameters.GenerateExecutable = false;
            parameters.GenerateInMemory = true;
            parameters.IncludeDebugInformation = false;

            ICodeCompiler compiler = codeProvider.CreateCompiler();
            CompilerResults results = compiler.CompileAssemblyFromSource(parameters, _srcWSProxy);

            // Only the error count is reported; the individual errors in results.Errors are not
            // included in the message.
            if (results.Errors.Count > 0)
            {
                throw new Exception(string.Format("Build failed: {0} errors", results.Errors.Count));
            }

            return this._ass = results.CompiledAssembly;
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="objTypeName">创建对象的类型名</param>
        /// <returns></returns>
        public object CreateInstance(string objTypeName)
        {
            // Takes the short type name, such as the service class named in the WSDL. An unknown
            // name gives null, and Activator.CreateInstance then throws ArgumentNullException.
            Type oType = _ass.GetType("WebServiceProxy.WebServiceAccessor." + objTypeName);
            return System.Activator.CreateInstance(oType);
        }

        /// <summary>
        /// 调用方法
        /// </summary>
        /// <param name="obj">对象实例，由CreateInstance方法创建</param>
        /// <param name="methodName">方法名</param>
        /// <param name="args">参数</param>
        /// <returns></returns>
        public object Invoke(object obj, string methodName, params object[] args)
        {
            try
            {
                // The method is looked up by name alone. An unknown name gives null and then a
                // NullReferenceException, and an overloaded name throws AmbiguousMatchException.
                MethodInfo mi = obj.GetType().GetMethod(methodName);
                return mi.Invoke(obj, args);
            }
            catch (TargetInvocationException ex)
            {
                // Errors thrown by the service call itself arrive wrapped in
                // TargetInvocationException, with the original exception as InnerException.
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
