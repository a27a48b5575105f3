/*
 * Holds two pairs of string encryption helpers, and plain text is UTF-8 in both. The two-argument
 * pair uses single DES, takes the ASCII bytes of one key as both key and IV, and carries
 * ciphertext as hyphen-separated hex. The three-argument pair uses TripleDES in ECB mode, with
 * key, IV and ciphertext all in Base64. Each Decrypt overload reverses only the Encrypt overload
 * with the same arguments.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
namespace TeldeNix.Utilities.Encrypt
{
    /// <summary>
    /// XML 线路应用DES加密类
    /// </summary>
    public class DES
    {

        /// <summary>
        /// sKey must be 8 ASCII characters, because DES takes only an 8-byte key and the same bytes
        /// are also set as the IV. The provider's default CBC mode and PKCS7 padding apply.
        /// </summary>
        public static string EncryptString(string sInputString, string sKey)
        {
            //变量赋值
            byte[] data = System.Text.UTF8Encoding.UTF8.GetBytes(sInputString);
            //实例化DES 加密类
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            //设置DES 加密Key
            DES.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            //设置初始化向量
            DES.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            //创建加密器
            ICryptoTransform DESEncrypt = DES.CreateEncryptor();
            // BitConverter.ToString turns bytes 0x1A, 0x2B into "1A-2B", which is the form
            // DecryptString splits back apart.
            byte[] Byte_OutPut = DESEncrypt.TransformFinalBlock(data, 0, data.Length);
            //数据类型转换与存储
            return System.BitConverter.ToString(Byte_OutPut);

        }

        /// <summary>
        /// DES 解密方法
        /// </summary>
        /// <param name="sInputString">待解密的字符串</param>
        /// <param name="sKey">密钥,且必须为8位</param>
        /// <returns>以UTF_8格式编码的解密字符串</returns>
        public static string DecryptString(string sInputString, string sKey)
        {
            // Each hyphen-separated pair is parsed as one hex byte, which undoes
            // BitConverter.ToString. An empty or malformed input makes Byte.Parse throw
            // FormatException.
            String[] sInput = sInputString.Split("-".ToCharArray());
            Byte[] data = new Byte[sInput.Length];
            for (int i = 0; i < sInput.Length; i++) //字符数组转换为字节数组
            {
                data[i] = Byte.Parse(sInput[i], System.Globalization.NumberStyles.HexNumber);
            }
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // Key and IV must be the same 8-character key that was used to encrypt; with any other
            // key decryption throws or returns different text.
            DES.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            ICryptoTransform DESDecrypt = DES.CreateDecryptor();
            byte[] Byte_OutPut = DESDecrypt.TransformFinalBlock(data, 0, data.Length);
            //数据类型转换与存储
            return System.Text.UTF8Encoding.UTF8.GetString(Byte_OutPut);
        }



        /// <summary>
        /// 加密方法   
        /// </summary>
        /// <param name="sKey">密钥</param>
        /// <param name="sIV">位移</param>
        /// <param name="Value">值</param>
        /// <returns>加密字符串</returns>
        public static string EncryptString(string sKey, string sIV, string Value)
        {
            SymmetricAlgorithm DES;
            DES = new TripleDESCryptoServiceProvider();

            // The key is Base64 for 16 or 24 bytes, as TripleDES requires. The IV must decode to 8
            // bytes to be accepted, although ECB mode does not use it.
            DES.Key = Convert.FromBase64String(sKey);
            DES.IV = Convert.FromBase64String(sIV);

            // ECB with PKCS7 matches the three-argument DecryptString, which sets ECB and relies
            // on the default PKCS7 padding.
            DES.Mode = CipherMode.ECB;
            DES.Padding = PaddingMode.PKCS7;

            ICryptoTransform DESEncrypt = DES.CreateEncryptor(DES.Key, DES.IV);

            byte[] Buffer = System.Text.Encoding.UTF8.GetBytes(Value);

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cs = new CryptoStream(ms, DESEncrypt, CryptoStreamMode.Write);
            cs.Write(Buffer, 0, Buffer.Length);
            // FlushFinalBlock writes the padded last block, so reading ms before it would lose the
            // tail. ToArray still works after Close has also closed the MemoryStream.
            cs.FlushFinalBlock();
            cs.Close();

            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// 解密方法
        /// </summary>
        /// <param name="sKey">密钥</param>
        /// <param name="sIV">其实位移</param>
        /// <param name="a_strString">字符String</param>
        /// <returns>解密后的字符串</returns>
        public static string DecryptString(string sKey, string sIV, string a_strString)
        {
            SymmetricAlgorithm DES;
            DES = new TripleDESCryptoServiceProvider();
            // Key and IV are decoded outside the try, so a malformed key string throws
            // FormatException without being wrapped.
            DES.Key = Convert.FromBase64String(sKey);
            DES.IV = Convert.FromBase64String(sIV);
            DES.Mode = CipherMode.ECB;

            ICryptoTransform DESDecrypt = DES.CreateDecryptor();

            string result = "";

            // Any failure in here is rethrown with the base64 message, including a padding error
            // from a wrong key; the original exception is kept in InnerException.
            try
            {
                byte[] Buffer = Convert.FromBase64String(a_strString);
                result = System.Text.Encoding.UTF8.GetString(DESDecrypt.TransformFinalBlock(Buffer, 0, Buffer.Length));
            }
            catch (Exception e)
            {
                throw new Exception("不是有效的 base64  字符串", e);
            }
            return result;
        }
    }
}
