/*
 * Checks a user's login through a single instance created on first use. Check first calls
 * WebServiceManager.Instance, then asks the shared WSRequestProxy to log in with the username,
 * password and MAC address, and returns whatever object the proxy gives back.
 */
using System;
using TeldeNix.Utilities.WebService;
using TeldeNix.VoyageDistance.WebService;

namespace TeldeNix.VoyageDistance.Check.User
{
    internal class UserCheck
    {
        #region field

        private static UserCheck _userCheck;

        #endregion

        #region ctor

        private UserCheck() { }

        public static UserCheck Instance()
        {
            if (_userCheck == null)
            {
                _userCheck = new UserCheck();
            }

            return _userCheck;
        }

        #endregion

        #region method

        public Object Check(string username,string password,string mac)
        {
            WebServiceManager.Instance();
            try
            {
                WSRequestProxy wsrp = WSRequestProxy.Instance();
                return wsrp.UserLogin(username, password, mac);
            }
            catch (Exception)
            {
                // Any exception from the proxy becomes a boxed false, so callers always get an
                // object and must check its type before using it as a login result.
                return false;
            }
        }
        #endregion

    }
}
