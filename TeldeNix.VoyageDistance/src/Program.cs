/*
 * Starts the application as a single instance per executable path. When no other copy is running,
 * it loads the system and resource configuration from the startup folder and gives
 * StartTool.StartUpdateCloseMe the chance to end startup. If startup continues, it opens MainForm.
 * When another copy from the same path is running, that copy's main window is restored and brought
 * to the front instead.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Utils;

namespace TeldeNix.VoyageDistance
{

    static class Program
    {
        #region Const
        /// <summary>
        /// Value passed to ShowWindowAsync; 1 is the Win32 show-normal command, which restores a
        /// minimized window.
        /// </summary>
        const int WS_SHOWNORMAL = 1;
        #endregion

        #region Dll Import
        #region User32
        [DllImport("User32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        [DllImport("User32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        #endregion

        #endregion

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Process instance = RunningInstance();
            if (instance == null)
            {
                SystemConfigure sysConfigure = SystemConfigure.Instance();
                sysConfigure.SystemPath = Application.StartupPath;
                sysConfigure.LoadConfigure();
                sysConfigure.ResConf.LoadConfigure(Constants.VD_RES);
                // A true result ends Main before visual styles are set or any form is created.
                if (StartTool.StartUpdateCloseMe())
                {
                    return;
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false); 
                Application.Run(new MainForm());
            }
            else
            {
                HandleRunningInstance(instance);
            }
        }

        #region Private Method
        /// <summary>
        /// Looks for another process with the same name but a different id, and returns the first
        /// match that also passes the path check, or null if none does.
        /// </summary>
        private static Process RunningInstance()
        {
            Process current=Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (process.Id!=current.Id)
                {
                    // The other process is returned only when it runs from this program's path,
                    // after slash normalization.
                    if (Assembly.GetExecutingAssembly().Location.Replace("/", "\\") ==
                        process.MainModule.FileName)
                    {
                        return process;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Restores the other process's main window first and then asks Windows to bring it to the
        /// foreground; both calls use its MainWindowHandle.
        /// </summary>
        private static void HandleRunningInstance(Process instance)
        {
            ShowWindowAsync(instance.MainWindowHandle, WS_SHOWNORMAL);
            SetForegroundWindow(instance.MainWindowHandle);
        }
        #endregion
    }
}
