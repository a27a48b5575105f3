/*
 * Holds the product's sales contacts and web page addresses as static, settable values, and opens
 * those pages through IEAccessUtil.Accesss. The URL setters ignore null or empty input, so each
 * keeps its last non-empty address; the phone and email setters accept any value. Pages that need
 * the signed-in user read SystemConfigure.Instance(). When IsLogin is set, they DES-encrypt the
 * user name and password with Constants.TIP_KEY and TIP_VEC and place them in the address;
 * otherwise they fall back to the login page.
 */
using TeldeNix.Utilities;
using TeldeNix.Utilities.Encrypt;
using TeldeNix.VoyageDistance.Configure.Systems;

namespace TeldeNix.VoyageDistance.Utils
{
    public class WWWService
    {
        private static string _salePone = "+00-00-00000000";
        public static string SalePone
        {
            get { return WWWService._salePone; }
            set { WWWService._salePone = value; }
        }
        private static string _saleEmail = "sales@vendor.example";
        public static string SaleEmail
        {
            get { return WWWService._saleEmail; }
            set { WWWService._saleEmail = value; }
        }
        private static string _supportEmail = "supports@vendor.example";
        public static string SupportEmail
        {
            get { return WWWService._supportEmail; }
            set { WWWService._supportEmail = value; }
        }
        private static string _homePageUrl = "www.vendor.example";
        public static string HomePageUrl
        {
            get { return _homePageUrl; }
            // Null or empty input leaves the current address unchanged, and every URL property in
            // this class follows the same rule.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _homePageUrl = value;
                }
            }
        }

        private static string _loginPageUrl = "www.vendor.example";
        public static string LoginPageUrl
        {
            get { return _loginPageUrl; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _loginPageUrl = value;
                }
            }
        }

        private static string _registerPageUrl = "www.vendor.example";
        public static string RegisterPageUrl
        {
            get { return _registerPageUrl; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _registerPageUrl = value;
                }
            }
        }

        private static string _forgetPasswordPageUrl = "www.vendor.example";
        public static string ForgetPasswordPageUrl
        {
            get { return _forgetPasswordPageUrl; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _forgetPasswordPageUrl = value;
                }
            }
        }

        /// <summary>
        /// GoApplyForAgent reads this value as a composite format string, so placeholders {0}, {1}
        /// and {2} receive the encrypted user name, the encrypted password and the page id.
        /// </summary>
        private static string _applyForAgent = "www.vendor.example";
        public static string ApplyForAgent
        {
            get { return WWWService._applyForAgent; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _applyForAgent = value;
                }
            }
        }
        /// <summary>
        /// GoApplyForAdv uses this value as a format string: {0} and {1} take the encrypted
        /// credentials and {2} takes Constants.PRODUCT_ID.
        /// </summary>
        private static string _applyForAdv = "www.vendor.example";
        public static string ApplyForAdv
        {
            get { return WWWService._applyForAdv; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _applyForAdv = value;
                }
            }
        }

        private static string _faqPageUrl = "www.vendor.example";
        public static string FaqPageUrl
        {
            get { return _faqPageUrl; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _faqPageUrl = value;
                }
            }
        }

        private static string _downLoadPageUrl = "www.vendor.example";
        public static string DownLoadPageUrl
        {
            get { return _downLoadPageUrl; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _downLoadPageUrl = value;
                }
            }
        }



        /// <summary>
        /// ShowPortDetail appends the port id straight onto this text with no separator, so an id
        /// of 12 simply follows the value's last character.
        /// </summary>
        private static string _portPageUrl = "www.vendor.example";
        public static string PortPageUrl
        {
            get { return _portPageUrl; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _portPageUrl = value;
                }
            }
        }

        public static void GoHomePage()
        {

            GoTo(_homePageUrl);
        }

        public static void GoLoginPage()
        {
            SystemConfigure config = SystemConfigure.Instance();
            string url = _loginPageUrl;
            // Credentials are added only for a signed-in user; otherwise the plain login address
            // is opened.
            if (config.IsLogin)
            {
                // The query template is appended before formatting, so string.Format also reads
                // any braces already present in the configured address.
                url += "?user_id={0}&password={1}";
                url = string.Format(url,
                    DES.EncryptString(Constants.TIP_KEY,
                    Constants.TIP_VEC, config.UserName),
                    DES.EncryptString(Constants.TIP_KEY,
                    Constants.TIP_VEC, config.UserPsw));
            }
            GoTo(url);
        }


        public static void GoRegisterPage()
        {
            GoTo(_registerPageUrl);
        }


        public static void GoGetPasswordPage()
        {
            GoTo(_forgetPasswordPageUrl);
        }


        public static void GoFaqPage()
        {
            GoTo(_faqPageUrl);
        }

        public static void GoDownLoad()
        {
            GoTo(_downLoadPageUrl);
        }

        public static void ShowPortDetail(string id)
        {
            // While the port address still equals the home address, as it does with the defaults,
            // the home page opens and the id is ignored; the comparison is by string value.
            if (_portPageUrl == _homePageUrl)
            {
                GoHomePage();
                return;
            }
            GoTo(_portPageUrl + id);
        }

        /// <summary>
        /// Every navigation in this class ends in IEAccessUtil.Accesss, either directly or through
        /// this method.
        /// </summary>
        public static void GoTo(string url)
        {
            IEAccessUtil.Accesss(url);
        }

        public static void GoApplyForAgent(string id)
        {
            SystemConfigure config = SystemConfigure.Instance();
            // A signed-out user is sent to GoLoginPage instead, and because IsLogin is false there
            // too, the login page opens without credentials.
            if (config.IsLogin)
            {
                string url = string.Format(ApplyForAgent,
                    DES.EncryptString(Constants.TIP_KEY,
                    Constants.TIP_VEC, config.UserName),
                    DES.EncryptString(Constants.TIP_KEY,
                    Constants.TIP_VEC, config.UserPsw),
                    id);
                IEAccessUtil.Accesss(url);
            }
            else
            {
                GoLoginPage();
            }
        }

        public static void GoApplyForAdv()
        {
            SystemConfigure config = SystemConfigure.Instance();
            // Follows the same flow as GoApplyForAgent, with the product id as the third formatted
            // value.
            if (config.IsLogin)
            {
                string url = string.Format(ApplyForAdv,
                    DES.EncryptString(Constants.TIP_KEY,
                    Constants.TIP_VEC, config.UserName),
                    DES.EncryptString(Constants.TIP_KEY,
                    Constants.TIP_VEC, config.UserPsw),
                    Constants.PRODUCT_ID);
                IEAccessUtil.Accesss(url);
            }
            else
            {
                GoLoginPage();
            }
        }

    }
}
