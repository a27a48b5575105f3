using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Utils;

namespace TeldeNix.VoyageDistance
{
    /// <summary>
    /// Hands an update waiting in the download folder to update.exe.
    /// </summary>
    public class StartTool
    {
        public const string UPDATER = "update.exe";

        /// <summary>
        /// When update.xml and every file it lists are in the download folder, starts update.exe
        /// from the program's folder and returns true, so that this process exits.
        /// </summary>
        public static bool StartUpdateCloseMe()
        {
            SystemConfigure conf = SystemConfigure.Instance();
            string updateFile = Path.Combine(conf.LocalPath, Constants.UPDATE_FILE);
            string updater = Path.Combine(Application.StartupPath, UPDATER);
            ProductInfo update = new ProductInfo();
            if (!File.Exists(updateFile) || !File.Exists(updater) || !update.Load(updateFile))
                return false;
            foreach (ReleaseFileInfo file in update.Files)
            {
                if (!File.Exists(Path.Combine(conf.LocalPath, file.FileName)))
                    return false;
            }

            ProcessStartInfo info = new ProcessStartInfo(updater, string.Format("\"{0}\" \"{1}\" {2} {3} {4}",
                Path.GetFileNameWithoutExtension(Application.ExecutablePath), conf.LocalPath,
                Constants.UPDATE_FILE, Constants.RELEASE_FILE, Constants.CONF_PATH));
            info.WorkingDirectory = Application.StartupPath;
            info.UseShellExecute = false;
            Process.Start(info);
            return true;
        }
    }
}
