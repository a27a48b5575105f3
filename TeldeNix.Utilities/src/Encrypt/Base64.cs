/*
 * Converts text to and from Base64 in an encoding the caller names. Encode turns the string into
 * bytes with that encoding and Base64s them, and Decode reverses the two steps. Each returns its
 * input unchanged when the step inside its try fails.
 */
using System;
using System.Text;

namespace TeldeNix.Utilities.Encrypt
{
    public class Base64
    {
        /// <summary>
        /// 编码函数，Base64加密
        /// </summary>
        /// <param name="code_type">UTF-8/GBK/GB2312/unicode/</param>
        /// <param name="code">要加密的字符串</param>
        /// <returns>加密后的字符串</returns>
        public static string Encode(string code_type, string code)
        {
            string encode = "";
            // An unknown encoding name throws here, outside the try, so the error reaches the
            // caller instead of the fallback.
            byte[] bytes = Encoding.GetEncoding(code_type).GetBytes(code);

            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = code;
            }

            return encode;
        }

        /// <summary>
        /// 解码函数，转换Base64加密字符串到所需类型
        /// </summary>
        /// <param name="code_type">UTF-8/GBK/GB2312/unicode/</param>
        /// <param name="code">要解密的字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string Decode(string code_type, string code)
        {
            string decode = "";
            // Text that is not valid Base64 throws a FormatException here, because only the
            // byte-to-text step is guarded by the fallback.
            byte[] bytes = Convert.FromBase64String(code);
            try
            {
                decode = Encoding.GetEncoding(code_type).GetString(bytes);
            }
            catch
            {
                decode = code;
            }

            return decode;
        }
    }
}
