/*
 * Hashes strings with MD5 in two ways. Encode hashes the input's bytes in the system default
 * encoding and returns the decimal value of each hash byte run together. The static SimpleEncode
 * returns the hex digest from FormsAuthentication, lowercased on request.
 */
using System;
using System.Text;
using System.Web.Security;

namespace TeldeNix.Utilities.Encrypt
{
    public class MD5
    {
        private bool isReturnNum = true;
        private bool isCaseSensitive = true;

        public MD5()
        {
        }

        public string Encode(string strIN)
        {
            byte[] hash;
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // getstrIN maps empty input to "~NULL~", so the byte array is never built from an
            // empty string.
            hash = md5.ComputeHash(GetKeyDefaultByteArray(getstrIN(strIN)));
            md5.Clear();
            return GetDefaultStringValue(hash);
        }

        public static string SimpleEncode(string str, bool tolower)
        {
            string hash = FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5");
            if (tolower)
                return hash.ToLower();

            return hash;
        }

        private string getstrIN(string strIN)
        {
            if (strIN.Length == 0)
                strIN = "~NULL~";

            if (!isCaseSensitive)
                strIN = strIN.ToUpper();

            return strIN;
        }

        private byte[] GetKeyDefaultByteArray(string strKey)
        {
            int len = strKey.Length;
            byte[] bytes = new byte[len - 1];
            bytes = Encoding.Default.GetBytes(strKey);
            return bytes;
        }

        private string GetDefaultStringValue(byte[] Byte)
        {
            string result = "";
            if (!isReturnNum)
            {
                result = Encoding.Default.GetString(Byte);
            }
            else
            {
                for (int i = 0; i < Byte.Length; i++)
                {
                    // Each byte adds one to three decimal digits with no separator, e.g. bytes 7
                    // and 200 give "7200", so results are 16 to 48 characters long.
                    result += Byte[i].ToString();
                }
            }
            return result;
        }
    }
}
