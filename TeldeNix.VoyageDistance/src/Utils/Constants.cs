/*
 * Gathers the voyage-distance program's shared values as static members of one class. It maps a
 * language enum to culture-style names and back, and holds the key pair passed to XmlUtil for the
 * port file, paths under conf, plan-voyage row counts, and number and name format strings. Most of
 * the remaining strings are identifiers, not display text: their values are what lookups match on.
 * A few are literal English messages or XPath templates filled by string.Format.
 */
namespace TeldeNix.VoyageDistance.Utils
{
    /// <summary>
    /// this class includes all consts using in voyage distance system.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The order of these members must match LANGUAGES position by position, because conversion
        /// in both directions goes through the member's integer value.
        /// </summary>
        public enum LANGUAGE{
	       en_US,
           zh_CHS,
           zh_CHT
        }

        /// <summary>
        /// Indexes LANGUAGES by the enum's integer value, so zh_CHS returns "zh-CHS". A value cast
        /// from an integer outside 0..2 throws IndexOutOfRangeException.
        /// </summary>
        public static string GetLanguage(LANGUAGE lan)
        {
            return LANGUAGES[(int)lan];
        }

        /// <summary>
        /// Scans LANGUAGES with an exact, case-sensitive comparison and returns the enum at the
        /// matching position, so "zh-CHT" gives zh_CHT. A null, unknown or differently written
        /// string such as "zh_CHT" or "EN-US" falls back to en_US.
        /// </summary>
        public static LANGUAGE ParseLanguage(string str)
        {
            for (int i = 0; i < LANGUAGES.Length; i++)
            {
                if (LANGUAGES[i] == str)
                {
                    return (LANGUAGE)i;
                }
            }
            return LANGUAGE.en_US;
        }

        /// <summary>
        /// base consts------------------------------------------
        /// </summary>
        /// 
        public static string PRODUCT_ID = "10";
        public static string EDITION_ID = "1";
        public static string VD_KEY = "Td8vNx2q";
        /// <summary>
        /// If this is passed to ResourcesConfigure.LoadConfigure, ResourceManager looks for the
        /// manifest resource TeldeNix.VoyageDistance.main.resources in that assembly.
        /// </summary>
        public static string VD_RES = "TeldeNix.VoyageDistance.main";

        /// <summary>
        /// PortAliasConfigure.LoadConfigure passes TIP_KEY and then TIP_VEC as the second and third
        /// arguments of XmlUtil.LoadFile when it loads the port document.
        /// </summary>
        public static string TIP_KEY = "quvTLgezYZU4gDUJ88mo02yuc7CVbdnq";
        public static string TIP_VEC = "WvkuqQ8/nh8=";

        public static double KNOT = 1.852;
        /// <summary>
        /// These use hyphens where the enum names use underscores. A new language needs an entry
        /// here and an enum member at the same position.
        /// </summary>
        public static string[] LANGUAGES = { "en-US", "zh-CHS", "zh-CHT" };
        /// <summary>
        /// When one of these is the appender for ResourcesConfigure.GetString, the key becomes the
        /// name plus this suffix; for example, S_From with "_n" looks up "S_From_n".
        /// </summary>
        public static string MSG_NAME = "_n";
        public static string MSG_DES = "_d";

        /// <summary>
        /// With two different separators, a list of coordinate pairs fits in one string. Splitting
        /// "1,2|3,4" on '|' gives "1,2" and "3,4", and each of those splits on ','.
        /// </summary>
        public static char CHAR_POINT_SEQ = '|';
        public static char CHAR_XY_SEQ = ',';

        /// <summary>
        /// Path.Combine inserts the platform separator, giving conf\workspaces.xml on Windows.
        /// These relative paths are resolved against the process's current directory when a file is
        /// opened.
        /// </summary>
        public static string WORKSPACESFILE_PATH = System.IO.Path.Combine("conf", "workspaces.xml");
        /// <summary>
        /// This path has no extension. If File.Exists finds nothing here, PortAliasConfigure keeps
        /// returning empty results instead of throwing.
        /// </summary>
        public static string PORTALIASFILE_PATH = System.IO.Path.Combine("conf", "alias");
        public static string PORTSFILE_PATH = System.IO.Path.Combine("conf", "ports");
        public static string CONF_PATH = @"conf";

        //update file & release file.
        public static string UPDATE_FILE = "update.xml";
        public static string RELEASE_FILE = "release.xml";
        public static string README_FILE = "readme.txt";

        public static int WORKSPACE_WIDTH = 170;
        public static int PLANVOYAGE_HEIGHT = 275;
        /// <summary>
        /// The initial row count of 5 lies within the range 3 to 10.
        /// </summary>
        public static int PLANVOYAGE_INIPORTCOUNT = 5;
        public static int PLANVOYAGE_MINPORTCOUNT = 3;
        public static int PLANVOYAGE_MAXPORTCOUNT = 10;
        //show port do not include from and to. so there are two empty rows.
        public static int PLANVOYAGE_SHOWPORTCOUNT = 8;

        public static string VOYAGEFILE_APPEND = ".voy";
        //name format.
        public static string DF_DISTANCE = "N0";
        public static string DF_WEATHER = "{N1}";
        /// <summary>
        /// N0 and N2 are bare specifiers for ToString, so 1234.5.ToString("N2") gives "1,234.50"
        /// under en-US. The two entries below are composite strings meant for string.Format.
        /// </summary>
        public static string DF_DECIMAL = "N2";
        public static string DF_INT_PERCENT = "{0:N0}%";
        /// <summary>
        /// VoyageInfoDlg's progress label uses the same pattern, so 30.0 renders as "30.0%".
        /// </summary>
        public static string DF_DECIMAL_PERCENT = "{0:N1}%";
        public static char CH_PERCENT = '%';

        //when save the voyage, use this format for showing the voyage name.
        public static string VF_VOYAGENAME = "[{0}]";
        //when voyage is changed, but not save, use this format for show the voyage's name,
        public static string VF_MODIFIEDVOYAGENAME = "[{0} *]";
        
        //all system resources.

        /// <summary>
        /// for system running.
        /// </summary>
        public static string RUNNING_REDAY =                    "SR_20000";
        /// <summary>
        /// From here down, values are matched as plain strings. Changing a value, not just its
        /// field name, changes which entry a lookup finds.
        /// </summary>
        public static string SRI_SYSTEMCHECK =					"SR_20001";
        public static string SRI_SYSTEMINIT =					"SR_20002";
        public static string SRI_USERLOGIN =					"SR_20003";
        public static string SRI_CALVOYAGE =					"SR_20004";

        /// <summary>
        /// for update mgrdlg
        /// </summary>
        public static string UDW_PROGRAMNOTEXIST =				"UD_10000";

        /// <summary>
        /// for login form.
        /// </summary>
        public static string MFW_NAMENULL =						"MF_10000";
        public static string MFW_PASSWORDNULL =					"MF_10001";
        public static string MFW_NAMENOTEXIST =					"MF_10002";
        public static string MFW_PASSWORDERROR =				"MF_10003";
        public static string MFW_VOYAGEFILEERROR =				"MF_10004";
        public static string MFW_VOYAGEDATAERROR =				"MF_10005";

        /// <summary>
        /// for manageform inforamtion.
        /// </summary>
        public static string MFI_SAVEMODIFY =					"MF_20000";
        public static string MFI_SAVESUCC =						"MF_20001";

        /// <summary>
        /// shared common control exception.
        /// </summary>
        public static string RELEASE_NOTEXISTS =				"SC_10000";
        public static string SYSTEMFILE_INCORRECT =				"SC_00000";
        public static string NETWORK_FAILUE =					"SC_10001";
        public static string CONNECT_FAILURE =					"SC_00001";
        public static string PROTOCAL_ERROR =					"SC_00001";

        /// <summary>
        /// for system and service.
        /// </summary>
        public static string SERVICE_NOTEXISTS =				"SS_00000";
        public static string SERVICE_DOWN =						"SS_00001";

        /// <summary>
        /// for planvoyage window.
        /// </summary>
        public static string TIP_SavePlanVoyage =				"TIP_SavePlanVoyage";
        public static string TIP_OpenVoyage =					"TIP_OpenVoyage";
        public static string TIP_SwitchWorkspace =				"TIP_SwitchWorkspace";
        public static string PVW_REQUESTEXCEPTION =				"PV_10001";
        public static string PVW_RESPONSEEXCEPTION =				"PV_10000";
        public static string PVW_CANONLYSAVE =					"PV_10002";

        /// <summary>
        /// for system const. these message should be get from configure files.
        /// </summary>
        public static string SF_PVMaxRowCount =					"SF_PVMaxRowCount";
        public static string SF_PVMinRowCount =					"SF_PVMinRowCount";
        public static string SF_PVSaveModifyOrNot =				"SF_PVSaveModifyOrNot";
        public static string SF_PVSaveVoyageOrNot =				"SF_PVSaveVoyageOrNot";

        /// <summary>
        /// shared messages
        /// </summary>
        public static string S_PROBATION =						"Probation";
        /// <summary>
        /// Here the value repeats the field name, as it does for most entries below. S_PROBATION is
        /// the exception, holding "Probation".
        /// </summary>
        public static string S_From =							"S_From";
        public static string S_SeaDays =						"S_SeaDays";
        public static string S_TotalDistance =					"S_TotalDistance";
        public static string S_FromETA =						"S_FromETA";
        public static string S_PortDays =						"S_PortDays";
        public static string S_FromETD =						"S_FromETD";
        public static string S_To =								"S_To";
        public static string S_ToETA =							"S_ToETA";
        public static string S_Distance =						"S_Distance";
        public static string S_Weather =						"S_Weather";
        public static string S_Speed =							"S_Speed";
        public static string S_Port =							"S_Port";
        public static string S_Arrival =						"S_Arrival";
        public static string S_Departure =						"S_Departure";
        public static string S_RemoveOut =						"S_RemoveOut";
        public static string S_Tip =							"S_Tip";
        public static string S_Product =						"S_Product";
        public static string S_Agent =							"S_Agent";
        public static string S_Cooperation =					"S_Cooperation";
        public static string S_ContactUs =						"S_ContactUs";
        public static string S_Support =						"S_Support";
        public static string S_Apply =							"S_Apply";
        public static string S_Feedback =						"S_Feedback";
        public static string S_Select =							"S_Select";
        public static string S_Detail =							"S_Detail";
        public static string S_Move =							"S_Move";
        public static string S_Delete =							"S_Delete";

        /// <summary>
        /// format string.
        /// </summary>
        public static string SF_FileNotExist =					"{0} do/does not exist.";
        /// <summary>
        /// This line and SF_FileNotExist, SF_FileModifiedOrDelete and SF_SSNotExists hold English
        /// text with one placeholder. For example, string.Format(SF_FileNotExist, "a.voy") gives
        /// "a.voy do/does not exist.".
        /// </summary>
        public static string SF_FileModified =					"{0} has/have been modified.";
        public static string SF_FileModifiedOrDelete =			"{0} has/have been modified or deleted.";
        public static string SF_SSNotExists =					"Service {0} not exists.";
        /// <summary>
        /// This message takes two arguments. string.Format with only one argument throws
        /// FormatException for {1}.
        /// </summary>
        public static string SF_LicenseNotExist =				"License {0} with signature {1} doesn't exist.";
        /// <summary>
        /// The entries from here on are identifiers again, not text.
        /// </summary>
        public static string SF_WSDoYouWantTo =					"SF_WSDoYouWantTo";
        public static string SF_WSRemoveNotExistVoyage =		"SF_WSRemoveNotExistVoyage";
        public static string SF_WSReNameOrReplaceExistVoyage =	"SF_WSReNameOrReplaceExistVoyage";
        public static string SF_WSVoyageAlreadyInWS =			"SF_WSVoyageAlreadyInWS";
        public static string SF_WSVoyageFileNotExist =			"SF_WSVoyageFileNotExist";
        public static string SF_WSVoyageAlreadyExistRenameOther = "SF_WSVoyageAlreadyExistRenameOther";
        public static string SF_WSVoyageFileNotExistRenameOther = "SF_WSVoyageFileNotExistRenameOther";
        public static string SF_WSIfWantToRemoveVoyage =		"SF_WSIfWantToRemoveVoyage";
        public static string SF_WSIfWantToDeleteCategory =		"SF_WSIfWantToDeleteCategory";
        public static string SF_WSIfWantToDeleteVoyage =		"SF_WSIfWantToDeleteVoyage";
        public static string SF_VIConfirmSaveChanges =			"SF_VIConfirmSaveChanges";
        public static string SF_DistanceUnit =					"SF_DistanceUnit";
        public static string SF_TimeUnit =						"SF_TimeUnit";
        public static string SF_WSCategoryExist =				"SF_WSCategoryExist";

        /// <summary>
        /// These two are finished English sentences with no placeholders.
        /// </summary>
        public static string S_LicenseBeModified =				"License has been modified incorrectly.";
        public static string S_LCDateIncorrect =				"The validate or invalidate date is incorrect.";

        public static string TIP_PVInputVoyageName =            "TIP_PVInputVoyageName";
        public static string TIP_ProxyServerEmpty =				"TIP_ProxyServerEmpty";
        public static string TIP_ProxyPortEmpty =				"TIP_ProxyPortEmpty";
        public static string TIP_WSCategoryNameEmpty =			"TIP_WSCategoryNameEmpty";
        public static string TIP_WSVoyageNameEmpty =			"TIP_WSVoyageNameEmpty";

        public static string TIP_Success =						"TIP_Success";
        public static string TIP_Failure =						"TIP_Failure";
        public static string TIP_NoNewRelease =					"TIP_NoNewRelease";

        public static string TIP_UPUnenableUpdate =				"TIP_UPUnenableUpdate";

        public static string S_WSSaveModify	=					"S_WSSaveModify";
        public static string S_Download	=						"S_Download";
        public static string S_ExistAndUpdate =					"S_ExistAndUpdate";
        public static string S_Ok =								"S_Ok";
        public static string S_Cancel =							"S_Cancel";
        public static string S_Yes =							"S_Yes";
        public static string S_No =								"S_No";
        public static string S_CheckingUpdate =					"S_CheckingUpdate";
        public static string S_NewReleaseExist =				"S_NewReleaseExist";
        public static string S_RestartToUpdateNowOrNot =		"S_RestartToUpdateNowOrNot";

        public static string TIP_ExportSucc =					"TIP_ExportSucc";
        public static string S_VoyageDistance =					"S_VoyageDistance";
        public static string S_Login =							"S_Login";
        public static string S_Logout =							"S_Logout";

        public static string TIP_ShapeFileNotExist =			"TIP_ShapeFileNotExist";
        public static string TIP_ServiceNotExist =              "TIP_ServiceNotExist";
        public static string TIP_TagertInvokeException =		"TIP_TagertInvokeException";

        /// <summary>
        /// messages from webservices.
        /// </summary>
        public static string SS_10102 =							"SS_10102";
        /// <summary>
        /// Each field name equals its value, so the field and the code it names cannot drift apart
        /// unless one of them is renamed.
        /// </summary>
        public static string SS_10111 =							"SS_10111";
        public static string SS_10112 =							"SS_10112";
        public static string SS_10113 =							"SS_10113";
        public static string SS_10114 =							"SS_10114";
        public static string SS_10115 =							"SS_10115";
        public static string SS_10116 =							"SS_10116";
        public static string SS_10117 =							"SS_10117";
        public static string SS_10118 =							"SS_10118";
        public static string SS_10201 =							"SS_10201";
        public static string SS_10301 =							"SS_10301";
        public static string SS_10411 =							"SS_10411";

        /// <summary>
        /// These field names differ from their values, although the values share the SS_ prefix of
        /// the codes above.
        /// </summary>
        public static string SSW_ServieNotExist =				"SS_11000";
        public static string SSW_ResponseTimeOut =				"SS_11001";

        /// <summary>
        /// port
        /// </summary>
        public static string PORT_S_ID =						"id";
        public static string PORT_S_IS_MAIN =					"is_main";
        public static string PORT_S_NM =						"name";
        public static string PORT_S_LOC =						"location";
        public static string PORT_S_COU =						"country";
        public static string PORT_S_UTC =						"utc";
        public static string PORT_S_TYP =						"type";
        public static string PORT_S_FORMAN =					    "formanual";

        public static string PORT_QB_TYPE =					    @"/ports/port[@type='{0}']";
        public static string PORT_QB_TYPE_MAIN=                 @"/ports/port[@type='{0}' and @is_main='{1}']";
        public static string PORT_QB_TYPE_MAIN_MANUAL =         @"/ports/port[@type='{0}' and @is_main='{1}' and @formanual='{2}']";
        public static string PORT_QB_ID =                       @"/ports/port[@id='{0}']";
        /// <summary>
        /// This is the same path PortAliasConfigure.GetPortNames writes inline.
        /// </summary>
        public static string PORT_Q = @"/ports/port";
    }
}
