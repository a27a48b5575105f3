/*
 * Reads MAC addresses of IP-enabled network adapters through the WMI class
 * Win32_NetworkAdapterConfiguration and normalizes them to 12 characters without separators.
 * GetLocalMac collects them, and GetFirstLocalMac takes the first one in WMI's order.
 * LocalExistMac normalizes both sides with TrimMac before comparing them.
 */
using System;
using System.Collections.ObjectModel;
using System.Management;
using System.Net.Sockets;

namespace TeldeNix.Utilities
{
    /// <summary>
    /// 获取本机 MAC 地址的工具类
    /// </summary>
    public class NetUtil
    {
        /// <summary>
        /// Lengths of a MAC written as 12 characters with no separators, and as 17 characters with
        /// five separators.
        /// </summary>
        private static int MacDexLength = 12;
        private static int MacDexWithSepLength = 17;

        /// <summary>
        /// 获取本机 MAC 地址
        /// </summary>
        /// <returns>本机全部 MAC 地址列表</returns>
        public static Collection<string> GetLocalMac()
        {
            Collection<string> result = new Collection<string>();
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string mac = "";
            foreach (ManagementObject mo in moc)
            {
                if ((bool)mo["IPEnabled"] == true)
                {
                    mac = TrimMac(mo["MacAddress"].ToString());
                    if (!string.IsNullOrEmpty(mac))
                    {
                        result.Add(mac);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 取得默认设备的 MAC
        /// </summary>
        /// <returns></returns>
        public static string GetFirstLocalMac()
        {
            Collection<string> ss = GetLocalMac();
            // Returns an empty string when no IP-enabled adapter has a usable address.
            if (ss != null && ss.Count > 0)
                return ss[0];
            else
                return "";
        }

        /// <summary>
        /// 查找本机是否有此 MAC 地址
        /// </summary>
        /// <param name="mac">MAC 地址</param>
        /// <returns></returns>
        public static bool LocalExistMac(string mac)
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string localMac = "";
            foreach (ManagementObject mo in moc)
            {
                if ((bool)mo["IPEnabled"] == true)
                {
                    localMac = 
                        TrimMac(mo["MacAddress"].ToString());
                    if (localMac == TrimMac(mac))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the 12-character form or an empty string. For "AA-BB-CC-DD-EE-FF" the character
        /// at index 2 is removed everywhere, giving "AABBCCDDEEFF". Mixed separators or any other
        /// length give an empty string. Letter case is kept, so comparisons depend on it.
        /// </summary>
        private static string TrimMac(string mac)
        {
            string dex = "";
            if (mac.Length == MacDexLength)
            {
                dex = mac;
            }
            else if (mac.Length == MacDexWithSepLength)
            {
                dex = mac.Replace(mac[2].ToString(), "");
            }
            if (dex.Length == MacDexLength)
                return dex;
            else
                return "";
        }
    }
}
