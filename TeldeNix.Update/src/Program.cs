/*
 * Entry point of the updater: it expects the program's process name, the download folder, the
 * update and release info file names and a further path, closes running instances of that program,
 * runs UpdateManager.LocalUpdate, deletes the download folder and restarts the program from the
 * updater's own folder.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using System.IO;


namespace TeldeNix.Update
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Logger logger = Logger.Instance();
            // With the CONSOLE target, Logger.Out writes nothing, so these LInfo messages produce
            // no output.
            logger.TargetTp = Logger.TargetType.CONSOLE;

            // Fewer than five arguments exits before any process is touched.
            if (args.Length < 5)
            {
                logger.LInfo("No enough arguments!");
                return;
            }

            string programName = args[0];
            logger.LInfo(programName + " Want to do local update");
            Process[] processes = Process.GetProcessesByName(programName);
            foreach (Process proc in processes)
            {
                logger.LInfo("Close the program");
                // Kill and wait so the program's files are released before LocalUpdate overwrites
                // them.
                proc.Kill();
                proc.WaitForExit();
            }

            logger.LInfo("Start update process. Parameters: ");
            foreach (string arg in args)
            {
                logger.LInfo(arg);
            }

            UpdateManager updateManager = UpdateManager.Instance();
           
            logger.LInfo("Update...");            
            updateManager.LocalUpdate(args[1], args[2], args[3], args[4]);

            if (Directory.Exists(args[1]))
            {
                try
                {
                    // This also removes the bakup folder that LocalUpdate created inside it; a
                    // failed delete is ignored.
                    Directory.Delete(args[1], true);
                }
                catch { }
                logger.LInfo("Delete the download path");
            }

            logger.LInfo("Over");

            string filePath = Path.Combine(Application.StartupPath, programName + ".exe");
            if (File.Exists(filePath))
            {
                Process process = new Process();
                process.EnableRaisingEvents = true;

                process.StartInfo.FileName = filePath;
                process.StartInfo.UseShellExecute = false;
                process.Start();
            }
            else
            {
                logger.LInfo("Program "+programName+" not exist.");
            }

        }
    }
}
