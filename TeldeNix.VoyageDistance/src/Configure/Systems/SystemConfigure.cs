/*
 * Holds the application-wide settings in one lazily created instance and stores them in an XML
 * file under SystemPath. LoadConfigure reads that file, or writes the current in-memory defaults
 * when the file is missing, and then passes the language to the shared ResourcesConfigure.
 * SaveConfigure builds the node skeleton only when it creates a new file, then writes every
 * persisted value. Unit indices and the language go through properties that convert between stored
 * text or integers and enums. The login properties forward to the shared UserConfigure and the
 * proxy properties forward to the current HttpProxy. SystemPath must be set before FileName or
 * WorkspacesFile is read.
 */
namespace TeldeNix.VoyageDistance.Configure.Systems
{
    using System;
    using System.Text;
    using TeldeNix.VoyageDistance.Controls;
    using TeldeNix.VoyageDistance.Utils;
	using TeldeNix.Utilities;
    using TeldeNix.VoyageDistance.Configure.Workspace;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// NORMAL routes through the voyage service; MANUAL is the design mode, where a route is drawn.
    /// </summary>
    public enum PLANVOYAGEMODE
    {
        NORMAL,
        MANUAL
    }

    public class SystemConfigure
    {
        /// <summary>
        /// The single shared instance, created on the first call to Instance.
        /// </summary>
        private static SystemConfigure systemConfigure;
        // indicates whether the configuration is modified
        private bool _isModified;
        /// <summary>
        /// Defaults to true and is saved as "1" or "0"; on load, any stored text other than "1"
        /// reads as false.
        /// </summary>
        private bool _registerTip = true;
        // resource
        private ResourcesConfigure _resConf;
        // current language
        private Constants.LANGUAGE _currLanguage;
        // system file name
        private string _fileName = "system.xml";
        // the default path to download
        private string _localPath = "download";
        // default display setting
        private string _disGraticule = "1";
        private string _disPort = "1";
        /// <summary>
        /// Unlike the graticule and port flags, this one is neither read by LoadConfigure nor
        /// written by SaveConfigure, so it starts at "1" every time the instance is created.
        /// </summary>
        private string _disPortNames = "1";
        // the path to workspaces file
        private string _workspacesFile = Constants.WORKSPACESFILE_PATH;
        // planVoyageMode
        private PLANVOYAGEMODE _planVoyageMode;
        //connect setting
        private string _name = "";
        private string _pwd = "";
        private string _autologin = "";
        /// <summary>
        /// Base directory for FileName and WorkspacesFile. It has no default, and Path.Combine
        /// throws on null, so it must be assigned before either of them is read.
        /// </summary>
        private string _systemPath;
        /// <summary>
        /// Kept exactly as set and saved that way; only the ServicesUrl getter adds the config file
        /// name.
        /// </summary>
        private string _servicesUrl = "";

        //web services setting
        private string _onlineUrl ;
        /// <summary>
        /// The web service URLs and the server time are neither loaded nor saved by this class.
        /// </summary>
        private string _vdserviceUrl;
        private string _authserviceUrl;
        private string _detectUrl;
        private DateTime _serverDateTime;

        // configuration for unit
        private UnitUtil.UNIT_TIME _unitTime;
        /// <summary>
        /// The speed unit is not persisted here, so it stays KNOT unless code changes it.
        /// </summary>
        private UnitUtil.UNIT_SPEED _unitSpeed = UnitUtil.UNIT_SPEED.KNOT;
        private UnitUtil.UNIT_LONG _unitLong = UnitUtil.UNIT_LONG.NM;

        // configuration for proxy
        private HttpProxy _proxy = new HttpProxy();

        /// <summary>
        /// Read from and written to the release node as plain text.
        /// </summary>
        private string _release = "0";
        //current user
        private UserConfigure _userConf = UserConfigure.Instance();

        // current workspace
        private string _currWorkspace = "";
        #region Constructor and Instance

		/// <summary>
		/// Private, so instances come only from Instance. It caches the shared ResourcesConfigure
		/// so that language changes can update its Appender.
		/// </summary>
		private SystemConfigure() 
        {
            _resConf = ResourcesConfigure.Instance();
		}

		~SystemConfigure()
		{
		}

		/// <summary>
		/// Creates the object on the first call and returns that same object afterwards, so every
		/// caller shares one set of settings.
		/// </summary>
		public static SystemConfigure Instance()
		{
			if(systemConfigure==null)
			{
                systemConfigure = new SystemConfigure();
			}
			return systemConfigure;
		}

        #endregion

        #region Property

        /// <summary>
        /// Within this class, only a language change sets this flag, and nothing here clears it, so
        /// callers must reset it themselves.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set { _isModified = value; }
        }

        public bool RegisterTip
        {
            get { return _registerTip; }
            set { _registerTip = value; }
        }

        public ResourcesConfigure ResConf
        {
            get { return _resConf; }
        }

        public string FileName
        {
            // Recombined on each read, so changing SystemPath moves the file; for example,
            // SystemPath "data" gives "data\system.xml" on Windows.
            get { return Path.Combine(SystemPath, _fileName); }
        }

        public string Language
        {
            // convert CurrLanguage to string
            get
            {
                return Constants.GetLanguage(_currLanguage);
            }
            // convert value to CurrLanguage
            private set
            {
                // Routes through CurrLanguage so the resource appender and the modified flag stay
                // in step with the parsed value.
                this.CurrLanguage = Constants.ParseLanguage(value);
            }
        }
        public Constants.LANGUAGE CurrLanguage
        {
            get
            {
                return _currLanguage;
            }
            set
            {
                // Because of this guard, setting the same language again neither touches ResConf
                // nor marks the configuration modified.
                if (_currLanguage != value)
                {
                    _currLanguage = value;
                    // The appender receives the same language string that Language returns and
                    // that system.xml stores.
                    ResConf.Appender = Constants.GetLanguage(value);
                    IsModified = true;
                }
            }
        }

        public PLANVOYAGEMODE PlanVoyageMode
        {
            get
            {
                return _planVoyageMode;
            }
            set
            {
                _planVoyageMode = value;
            }
        }

        public string LocalPath        
        {
            get { return _localPath; }
            // GetFullPath resolves relative input against the current directory, so the stored
            // value is absolute after any set, and an empty string makes it throw. The "download"
            // default does not pass through here and stays relative until the property is
            // assigned.
            set { _localPath = Path.GetFullPath(value); }
        }

        public int LongIdx
        {
            get 
            { 
                // The raw enum cast. SaveConfigure writes this number, and LoadConfigure feeds it
                // back through the setter.
                return (int)UnitLong; 
            }
            // Values 0 to 2 map to NM, KM and M. Any other value is ignored and the current unit
            // stays unchanged.
            set
            {
                switch (value)
                {
                    case 0:
                        this.UnitLong = UnitUtil.UNIT_LONG.NM;
                        break;
                    case 1:
                        this.UnitLong = UnitUtil.UNIT_LONG.KM;
                        break;
                    case 2:
                        this.UnitLong = UnitUtil.UNIT_LONG.M;
                        break;
                    default:
                        break;
                }
            }
        }

        public int TimeIdx
        {
            get 
            { 
                return (int)UnitTime; 
            }
            // Values 0 to 3 map to HOUR, DAY, MINUTE and SECEND. Other values leave the unit
            // unchanged. The getter returns the raw enum value, which matches these cases.
            set
            {
                switch (value)
                {
                    case 1:
                        this.UnitTime = UnitUtil.UNIT_TIME.DAY;
                        break;
                    case 0:
                        this.UnitTime = UnitUtil.UNIT_TIME.HOUR;
                        break;
                    case 2:
                        this.UnitTime = UnitUtil.UNIT_TIME.MINUTE;
                        break;
                    case 3:
                        this.UnitTime = UnitUtil.UNIT_TIME.SECEND;
                        break;

                    default:
                        break;
                }
            }
        }
        public string DisGraticule
        {
            get { return _disGraticule; }
            set { _disGraticule = value; }
        }
        public string DisPort
        {
            get { return _disPort; }
            set { _disPort = value; }
        }
        public string DisPortNames
        {
            get { return _disPortNames; }
            set { _disPortNames = value; }
        }

        public string WorkspacesFile
        {
            // Combined with SystemPath like FileName. There is no setter, so the relative part
            // always comes from Constants.WORKSPACESFILE_PATH.
            get { return Path.Combine(SystemPath,_workspacesFile); }
           
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value; }
        }
        public string Autologin
        {
            get { return _autologin; }
            set { _autologin = value; }
        }

        public string SystemPath
        {
            get { return _systemPath; }
            set { _systemPath = value; }
        }

        public string ServicesUrl
        {
            get 
            {
                // A non-empty value that does not already end with client_conf.cfg loses all
                // trailing slashes and gets "/client_conf.cfg" appended; for example, "svc//"
                // becomes "svc/client_conf.cfg". An empty value, or one that already ends with the
                // name, is returned unchanged.
                return 
                    _servicesUrl != "" && !_servicesUrl.EndsWith("client_conf.cfg")? 
                    _servicesUrl.TrimEnd('/') + "/client_conf.cfg"
                    :_servicesUrl;
            }
            set { _servicesUrl = value; }
        }

        #region Web Services setting
        public string OnlineUrl
        {
            get { return _onlineUrl; }
            set { _onlineUrl = value; }
        }

        public string VDserviceUrl
        {
            get { return _vdserviceUrl; }
            set { _vdserviceUrl = value; }
        }

        public string AuthserviceUrl
        {
            get { return _authserviceUrl; }
            set { _authserviceUrl = value; }
        }
        public string DetectUrl
        {
            get { return _detectUrl; }
            set { _detectUrl = value; }
        }

        public string VDServicesXsdlUrl
        {
            get
            {
                // Empty when no base URL is set; otherwise "?wsdl" is appended, so "svc" gives
                // "svc?wsdl". The two properties below follow the same rule.
                return string.IsNullOrEmpty(VDserviceUrl)? "" : VDserviceUrl + "?wsdl";
            }
        }

        public string AuthServicesXsdlUrl
        {
            get
            {
                return string.IsNullOrEmpty(AuthserviceUrl) ? "" : AuthserviceUrl + "?wsdl";
            }
        }

        public string DetectXsdlUrl
        {
            get
            {
                return string.IsNullOrEmpty(DetectUrl) ? "" : DetectUrl + "?wsdl";
            }
        }

        public DateTime ServerDateTime
        {
            get { return _serverDateTime; }
            set { _serverDateTime = value; }
        }
        #endregion

        public TimeZoneUnit LocTimeZoneUnit
        {
            get { return TimeZoneUnit.LocalUnit; }
        }

        public UnitUtil.UNIT_TIME UnitTime
        {
            get { return _unitTime; }
            set { _unitTime = value; }
        }

        public string TimeUnit
        {
            get
            {
                // Indexes the label array by the time enum's integer value, so the labels must be
                // listed in enum order; SpeedUnit and LongUnit below index their arrays the same
                // way.
                return UnitUtil.STRING_TIME[this.TimeIdx];
            }
        }

        public UnitUtil.UNIT_SPEED UnitSpeed
        {
            get { return _unitSpeed; }
            set { _unitSpeed = value; }
        }

        public string SpeedUnit
        {
            get { return UnitUtil.STRING_SPEED[(int)this.UnitSpeed]; }
        }

        public UnitUtil.UNIT_LONG UnitLong
        {
            get { return _unitLong; }
            set { _unitLong = value; }
        }

        public string LongUnit
        {
            get { return UnitUtil.STRING_LONG[(int)UnitLong]; }
        }

        public HttpProxy Proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }

        public bool UseHttpProxy
        {
            // These proxy properties go through Proxy on every call, so after Proxy is replaced
            // they act on the new object.
            get { return Proxy.UseHttpProxy; }
            set { Proxy.UseHttpProxy = value; }
        }
        public bool UseIEProxySetting
        {
            get { return Proxy.UseIEProxySetting; }
            set { Proxy.UseIEProxySetting = value; }
        }
        public bool BypassProxyOnLocal
        {
            get { return Proxy.BypassProxyOnLocal; }
            set { Proxy.BypassProxyOnLocal = value; }
        }
        public string ProxyAddress
        {
            get { return Proxy.ProxyAddress; }
            set { Proxy.ProxyAddress = value; }
        }
        public string ProxyPort
        {
            get { return Proxy.ProxyPort; }
            set { Proxy.ProxyPort = value; }
        }
        public bool CheckUser
        {
            get { return Proxy.CheckUser; }
            set { Proxy.CheckUser = value; }
        }
        public string ProxyUser
        {
            get { return Proxy.ProxyUser; }
            set { Proxy.ProxyUser = value; }
        }
        public string ProxyPassword
        {
            get { return Proxy.ProxyPassword; }
            set { Proxy.ProxyPassword = value; }
        }
        public string ProxyRegion
        {
            get { return Proxy.ProxyRegion; }
            set { Proxy.ProxyRegion = value; }
        }

        public string Release
        {
            get { return _release; }
            set { _release = value; }
        }
        public bool IsLogin
        {
            // This property and the user properties below are stored on the shared UserConfigure,
            // not here, and none of them is written to system.xml.
            get { return _userConf.IsLogin; }
            set { _userConf.IsLogin = value; }
        }

        public string License_type
        {
            set
            {
                // A write-only switch: "1" selects CUSTOMER, and any other value, including null,
                // selects PROBATION, for which IsTrail returns true.
                if (value == "1")
                    _userConf.UserType = USERTYPE.CUSTOMER;
                else
                    _userConf.UserType = USERTYPE.PROBATION;
            }
        }

        //用户名
        public string  UserName
        {
            get { return _userConf.UserName; }
            set { _userConf.UserName = value; }
        }
        //登陆密码
        public string UserPsw
        {
            get { return _userConf.UserPsw; }
            set { _userConf.UserPsw = value; }
        }
        //上次登录的时间
        public DateTime LastLoginTime
        {
            get { return _userConf.LastLoginTime; }
            set { _userConf.LastLoginTime = value; }
        }

        public string CurrMac
        {
            get { return _userConf.CurrMac; }
            set { _userConf.CurrMac = value; }
        }
        public string Session_id
        {
            get { return _userConf.Session_id; }
            set { _userConf.Session_id = value; }
        }
        public bool IsTrail
        {

            get { return _userConf.UserType == USERTYPE.PROBATION; }

        }
       

        public int Expire_days
        {
            get { return _userConf.Expire_days; }
            set { _userConf.Expire_days = value; }
        }
        public int Prompt_day
        {
            get { return _userConf.Prompt_day; }
            set { _userConf.Prompt_day = value; }
        }
        public int Limittimes
        {
            get { return _userConf.Limittimes; }
            set { _userConf.Limittimes = value; }
        }

        public string CurrWorkspace
        {
            get { return _currWorkspace; }
            set { _currWorkspace = value; }
        }

        public string ProductName
        { 
            get 
            {
                // Looked up through ResConf on each read rather than cached.
                return ResConf.GetString(Constants.S_VoyageDistance);
            } 
        }

        #endregion

        #region File Operation

        /// <summary>
        /// load the configuration from cofigure file
        /// </summary>
        /// <returns></returns>
        public object LoadConfigure()
        {
            // When the file is missing, it is created from the current in-memory defaults instead
            // of being read, so the first run writes system.xml.
            if (!File.Exists(FileName))
            {
                this.SaveConfigure();
            }
            else
            {
                // open the configure xml document
                XmlUtil xmlUtil = new XmlUtil(FileName);

                // Most values go through their properties, so the language setter, the full-path
                // conversion of LocalPath and the unit index switches all apply. The connect
                // values below are written straight to their fields.
                this.RegisterTip = xmlUtil.GetXmlNodeValue("//common/registertip") == "1";
                this.Language = xmlUtil.GetXmlNodeValue("//common/language");
                this.LocalPath = xmlUtil.GetXmlNodeValue("//path/download");
                // int.Parse throws if the node text is not an integer, and the settings after it
                // are then left unread.
                this.LongIdx = int.Parse(xmlUtil.GetXmlNodeValue("//unit/distance"));
                this.TimeIdx = int.Parse(xmlUtil.GetXmlNodeValue("//unit/time"));
                this.DisGraticule = xmlUtil.GetXmlNodeValue("//display/graticule");
                this.DisPort = xmlUtil.GetXmlNodeValue("//display/port");
                this._name = xmlUtil.GetXmlNodeValue("//name");
                this._pwd = xmlUtil.GetXmlNodeValue("//pwd");
                this._autologin = xmlUtil.GetXmlNodeValue("//auto");
                // The two-argument form reads the url attribute of the services node, matching how
                // SaveConfigure writes it.
                this.ServicesUrl = xmlUtil.GetXmlNodeValue("//services", "url");

                this.Proxy.Read(xmlUtil);

                this.Release = xmlUtil.GetXmlNodeValue("//release");
            }
            // Set unconditionally because the CurrLanguage setter skips ResConf when the loaded
            // language equals the current one, and the missing-file branch sets no language at
            // all.
            ResConf.Appender = this.Language;
            // Always returns true; failures show up only as exceptions.
            return true;
        }

        /// <summary>
        /// save the configuration to the default file
        /// </summary>
        /// <returns></returns>
        public object SaveConfigure()
        {
            // Writes to system.xml under SystemPath.
            return this.SaveConfigure(FileName);
        }

        /// <summary>
        /// save the configuration to a file
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <returns></returns>
        public object SaveConfigure(string fileName)
        {
            XmlUtil xmlUtil = null;
            // A new file first gets a minimal document and then every node that the value-writing
            // step below addresses; an existing file is opened without adding any nodes.
            if(!File.Exists(fileName))
            {
                // create the file
                FileStream fileClear = File.Create(fileName);
                fileClear.Close();
                // create system.xml
                StreamWriter writer = null;
                try
                {
                    // The writer overwrites the empty file just created with the XML declaration
                    // and an empty system root.
                    writer = new StreamWriter(fileName);
                    writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n");
                    writer.Write("<system>\n");
                    writer.Write("</system>");
                }
                catch (IOException ex)
                {
                    throw ex;
                }
                finally
                {
                    if (writer!=null)
                    {
                        writer.Close();
                        writer = null;
                    }
                }

                // The new skeleton is reopened so the element structure can be appended through
                // XmlUtil.
                xmlUtil = new XmlUtil(fileName);
                // common
                xmlUtil.AddParentNode("common");
                // The [last()] step targets the parent just appended, so each child lands under
                // the newest group of that name.
                xmlUtil.AddChildNode("//common[last()]","registertip");
                xmlUtil.AddChildNode("//common[last()]", "language");
                // path
                xmlUtil.AddParentNode("path");
                xmlUtil.AddChildNode("//path[last()]", "download");
                // unit
                xmlUtil.AddParentNode("unit");
                xmlUtil.AddChildNode("//unit[last()]", "distance");
                xmlUtil.AddChildNode("//unit[last()]", "time");
                // display
                xmlUtil.AddParentNode("display");
                xmlUtil.AddChildNode("//display[last()]", "graticule");
                xmlUtil.AddChildNode("//display[last()]", "port");
                //connect node
                xmlUtil.AddParentNode("name");
                xmlUtil.AddParentNode("pwd");
                xmlUtil.AddParentNode("auto");
                //service node
                xmlUtil.AddParentNode("services");
                // The services URL is stored as an attribute of the services node, not as element
                // text.
                xmlUtil.AddAttribute("//services", "url");
                // The proxy adds its own nodes to the new file here, before Proxy.Save writes its
                // values below.
                Proxy.CreateNode(xmlUtil);
                xmlUtil.AddParentNode("release");

            }
            else
            {
                xmlUtil = new XmlUtil(fileName);
            }


            if (xmlUtil != null)
            {
                // set common
                xmlUtil.SetXmlNodeValue("//common/registertip", this.RegisterTip ? "1" : "0");
                xmlUtil.SetXmlNodeValue("//common/language", this.Language);
                // set path
                xmlUtil.SetXmlNodeValue("//path/download", this._localPath);
                // set unit
                xmlUtil.SetXmlNodeValue("//unit/distance", this.LongIdx.ToString());
                // The numbers written are the enum casts returned by LongIdx and TimeIdx, which
                // LoadConfigure passes back through those setters.
                xmlUtil.SetXmlNodeValue("//unit/time", this.TimeIdx.ToString());
                // set display
                xmlUtil.SetXmlNodeValue("//display/graticule", this.DisGraticule);
                xmlUtil.SetXmlNodeValue("//display/port", this.DisPort);
                // set netname
                xmlUtil.SetXmlNodeValue("//name", _name);
                xmlUtil.SetXmlNodeValue("//pwd", _pwd);
                xmlUtil.SetXmlNodeValue("//auto", _autologin);
                //set services url
                xmlUtil.SetXmlNodeValue("//services", "url", _servicesUrl);
                Proxy.Save(xmlUtil);

                xmlUtil.SetXmlNodeValue("//release", this.Release);
                // Saves to the given name, so SaveConfigure(path) can write a copy elsewhere
                // without changing FileName.
                xmlUtil.SaveXmlDocument(fileName);
            }

            // Returns true whenever no exception escapes.
            return true;
        }

        #endregion
    }
}
