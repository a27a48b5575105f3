/*
 * Keeps the current user's login and licence values as plain fields behind properties, and no
 * setter checks or converts what it is given. The type is chosen outside this class, by
 * SystemConfigure's License_type setter, and read back there by IsTrail.
 */
namespace TeldeNix.VoyageDistance.Configure.Systems
{
    using System;

    public enum USERTYPE
    {
        CUSTOMER,
        PROBATION
    }

    /// <summary>
    /// Login and licence state for the current user. One instance is shared through Instance(), and
    /// SystemConfigure forwards its user properties here.
    /// </summary>
    public class UserConfigure
    {
        private bool _isLogin=false;
        /// <summary>
        /// With no initializer this starts as CUSTOMER, the enum's first value, until License_type
        /// assigns a type.
        /// </summary>
        private USERTYPE _userType;
        private string _userName="";
        private string _userPsw = "";
        /// <summary>
        /// LastLoginTime reads DateTime.MinValue until a time is assigned.
        /// </summary>
        private DateTime _lastLoginTime = DateTime.MinValue;
        private string _currMac = "";
        private string _session_id = "";
        //试用的剩余天数
        private int _expire_days = 0;
        //多少次提醒
        private int _prompt_day = 5;
        //总共授权次数 ，-1无限制 
        private int _limittimes = -1;

        #region Constructor and Instance
        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain an object of this
        /// class.
        /// </summary>
        private UserConfigure()
        {
        }
        private static UserConfigure _user;

        public static UserConfigure Instance()
        {
            // The object is created on the first call, and every later call returns that same
            // object.
            if(_user==null)
            {
                _user = new UserConfigure();
            }
            return _user;
        }
        #endregion

        #region Property

        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }

        /// <summary>
        /// SystemConfigure.IsTrail is true only when this value is PROBATION.
        /// </summary>
        public USERTYPE UserType
        {
            get { return _userType; }
            set { _userType = value; }
        }

        //用户名
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        //登陆密码
        public string UserPsw
        {
            get { return _userPsw; }
            set { _userPsw = value; }
        }

        //上次登录的时间
        public DateTime LastLoginTime
        {
            get { return _lastLoginTime; }
            set { _lastLoginTime = value; }
        }

        public string CurrMac
        {
            get { return _currMac; }
            set { _currMac = value; }
        }
        public string Session_id
        {
            get { return _session_id; }
            set { _session_id = value; }
        }
        //剩余天数
        public int Expire_days
        {
            get { return _expire_days; }
            set { _expire_days = value; }
        }

        public int Prompt_day
        {
            get { return _prompt_day; }
            set { _prompt_day = value; }
        }
        public int Limittimes
        {
            get { return _limittimes; }
            set { _limittimes = value; }
        }
        #endregion
    }
}
