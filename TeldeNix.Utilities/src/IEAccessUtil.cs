/*
 * Opens a URL or file by passing it to Process.Start and ignores any failure.
 */
using System;
using System.Diagnostics;

namespace TeldeNix.Utilities
{
    public static class IEAccessUtil
    {
        public static void Accesss(string url)
        {
            try
            {
                Process.Start(url);        
            }
            catch (ArgumentException) { }
            catch (Exception) { }
        }
    }
}
