//------------------------------------------------------------------------------
// The voyage service client, in the shape a web reference generates (SOAP 1.1, document/literal,
// wrapped). Only the web methods the program invokes by name and the fields it reads and writes.
// The address is set by WebServiceManager.Init from system.xml and the service's client_conf.cfg.
//------------------------------------------------------------------------------

namespace TeldeNix.VoyageDistance.VDWebService1
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "VoyageSoap", Namespace = "urn:voyage-service")]
    public partial class Voyage : SoapHttpClientProtocol
    {
        /// <summary>
        /// Leaves Url unset: the service address never comes from the fixed settings value.
        /// </summary>
        public Voyage()
        {
        }

        /// <summary>
        /// Invoke serializes vo as element "vo" inside a "doAuthorization" wrapper in
        /// urn:voyage-service and posts it to Url with the SOAPAction given here. It then reads the
        /// "doAuthorizationResponse" wrapper and its "doAuthorizationResult" element. Url must be
        /// set before any call, since the constructor leaves it unset. A SOAP fault surfaces as a
        /// SoapException and a transport failure as a WebException, not as a null result.
        /// </summary>
        [SoapDocumentMethod("urn:voyage-service/doAuthorization", RequestNamespace = "urn:voyage-service", ResponseNamespace = "urn:voyage-service", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AuthMsgVO doAuthorization(AuthReqVO vo)
        {
            // The string must equal this method's name, because Invoke finds the method's SOAP
            // metadata by it. results[0] is the deserialized return value.
            object[] results = this.Invoke("doAuthorization", new object[] { vo });
            return (AuthMsgVO)results[0];
        }

        /// <summary>
        /// LogOutMsgVO declares no fields, so any child elements of the reply are skipped. The
        /// caller learns only whether the call returned or threw.
        /// </summary>
        [SoapDocumentMethod("urn:voyage-service/doLogOut", RequestNamespace = "urn:voyage-service", ResponseNamespace = "urn:voyage-service", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LogOutMsgVO doLogOut(LogOutReqVO vo)
        {
            object[] results = this.Invoke("doLogOut", new object[] { vo });
            return (LogOutMsgVO)results[0];
        }

        /// <summary>
        /// The reply's legList comes back as nested LegVO and RouteVO objects built from the
        /// response XML.
        /// </summary>
        [SoapDocumentMethod("urn:voyage-service/reqVoyage", RequestNamespace = "urn:voyage-service", ResponseNamespace = "urn:voyage-service", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public VoyageMsgVO reqVoyage(VoyageReqVO vo)
        {
            object[] results = this.Invoke("reqVoyage", new object[] { vo });
            return (VoyageMsgVO)results[0];
        }

        [SoapDocumentMethod("urn:voyage-service/reqDistanceInfo", RequestNamespace = "urn:voyage-service", ResponseNamespace = "urn:voyage-service", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DistanceMsgVO reqDistanceInfo(DistanceReqVO vo)
        {
            object[] results = this.Invoke("reqDistanceInfo", new object[] { vo });
            return (DistanceMsgVO)results[0];
        }

        [SoapDocumentMethod("urn:voyage-service/reqNotice", RequestNamespace = "urn:voyage-service", ResponseNamespace = "urn:voyage-service", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public NoticeMsgVO reqNotice(NoticeReqVO vo)
        {
            // NoticeMsgVO, AgentMsgVO and AdvMsgVO also have no fields, so these calls return
            // objects that carry no data.
            object[] results = this.Invoke("reqNotice", new object[] { vo });
            return (NoticeMsgVO)results[0];
        }

        [SoapDocumentMethod("urn:voyage-service/reqAgentInfo", RequestNamespace = "urn:voyage-service", ResponseNamespace = "urn:voyage-service", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AgentMsgVO reqAgentInfo(AgentReqVO vo)
        {
            object[] results = this.Invoke("reqAgentInfo", new object[] { vo });
            return (AgentMsgVO)results[0];
        }

        [SoapDocumentMethod("urn:voyage-service/reqAdvInfo", RequestNamespace = "urn:voyage-service", ResponseNamespace = "urn:voyage-service", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AdvMsgVO reqAdvInfo(AdvReqVO vo)
        {
            object[] results = this.Invoke("reqAdvInfo", new object[] { vo });
            return (AdvMsgVO)results[0];
        }
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class AuthReqVO
    {
        /// <summary>
        /// Each field becomes a child element named exactly as the field, written in declaration
        /// order. A null string is left out of the request.
        /// </summary>
        public string product_id;
        public string edition_id;
        public string locale;
        public string user_id;
        public string password;
        public string mac_addr;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class AuthMsgVO
    {
        /// <summary>
        /// Unlike VoyageMsgVO and DistanceMsgVO, succ has no Specified partner, so a reply without
        /// a succ element reads as 0.
        /// </summary>
        public int succ;
        public string msg_code;
        /// <summary>
        /// Element names are case-sensitive: this reply is read from "sessionId", while the request
        /// classes write "sessionid".
        /// </summary>
        public string sessionId;
        public int prompt_day;
        /// <summary>
        /// An int element missing from the reply leaves its field at 0.
        /// </summary>
        public int expire_days;
        public int limittimes;
        public string license_type_cd;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class LogOutReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string user_id;
        public string sessionid;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class LogOutMsgVO
    {
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class VoyageReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string sessionid;
        /// <summary>
        /// An array is written as a "pointList" element holding one "string" child per entry. A
        /// null array is left out, and an empty one is written as an empty element.
        /// </summary>
        public string[] pointList;
        public string leg;
        public string rp_id;
        public string orig_rp_id;
        public string rpgroup;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class VoyageMsgVO
    {
        public int succ;
        /// <summary>
        /// By the XmlSerializer Specified convention, this flag is set when succ was present in the
        /// reply, and succ is written only when it is true. Renaming it breaks that pairing.
        /// </summary>
        [XmlIgnore]
        public bool succSpecified;
        public string msg;
        public string msg_code;
        public LegVO[] legList;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class DistanceReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string sessionid;
        public string coordinate_set;
        public string port_set;
        public string position_set;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class DistanceMsgVO
    {
        public int succ;
        [XmlIgnore]
        public bool succSpecified;
        public string msg;
        public string msg_code;
        public LegVO[] legList;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class LegVO
    {
        public string point_cd;
        /// <summary>
        /// Doubles are read and written in the culture-independent xs:double format, whatever the
        /// machine's locale.
        /// </summary>
        public double distance;
        public string rp_idStr;
        public string lck_rp_idStr;
        public string[] rp_groupList;
        /// <summary>
        /// Each entry appears as a "RouteVO" element inside "routeList".
        /// </summary>
        public RouteVO[] routeList;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class RouteVO
    {
        public double distance;
        public string from_cd;
        public string to_cd;
        public string pointset;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class NoticeReqVO
    {
        /// <summary>
        /// Unlike the voyage and distance requests, this request carries no session id.
        /// </summary>
        public string product_id;
        public string edition_id;
        public string locale;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class NoticeMsgVO
    {
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class AgentReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string port_cd;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class AgentMsgVO
    {
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class AdvReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
    }

    [XmlType(Namespace = "urn:voyage-service")]
    public partial class AdvMsgVO
    {
    }
}
