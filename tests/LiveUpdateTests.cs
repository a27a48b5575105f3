using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Controls.Update;
using Xunit;
using U = TeldeNix.Utilities;

namespace TeldeNix.Tests
{
    /// <summary>
    /// The live update: Tools > Check for update and Download against the service stand-in, which
    /// offers Build 2 from its update folder; the hand-off to update.exe at the next start.
    /// </summary>
    public class LiveUpdateTests
    {
        private static string Served(string file)
        {
            return Path.Combine(TestProgram.Folder, "update", file);
        }

        /// <summary>
        /// Does what a click does, with the dialog's worker reporting back to this thread.
        /// </summary>
        private static void Run(MethodInvoker click, Func<bool> done)
        {
            SynchronizationContext old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                click();
                Assert.True(Ui.Wait(done, 120000));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        [Fact]
        public void CheckForUpdate_FindsTheNewerBuild_AndDownloadFetchesItsFiles()
        {
            SystemConfigure conf = TestProgram.StartService();
            LiveUpdateDlg dlg = LiveUpdateDlg.Instance();
            try
            {
                using (Answer answer = new Answer(DialogResult.No))
                {
                    Run(delegate { dlg.CheckUpdate(false); }, () => !dlg.IsRunning);
                    Assert.True(dlg.ExistNewRelease);
                    U.ProductInfo update = new U.ProductInfo();
                    update.Load(Path.Combine(conf.LocalPath, "update.xml"));
                    Assert.Equal("2", update.ProductBuild);
                    Assert.Equal(new[] { "doc/VoyageDistance.txt" }, update.Files.Select(f => f.FileName));
                    Assert.Equal(File.ReadAllText(Served("readme.txt")), File.ReadAllText(Path.Combine(conf.LocalPath, "readme.txt")));

                    Button download = dlg.Controls.OfType<Button>().Single(b => b.Name == "downButton");
                    // a listed file the service lacks: no restart offered, and Download tries again
                    U.ProductInfo broken = new U.ProductInfo(update);
                    broken.Files.Add(new U.ReleaseFileInfo { FileName = "doc/Missing.txt" });
                    broken.Save(conf.LocalPath, "update.xml");
                    Run(download.PerformClick, () => !dlg.IsRunning);
                    Assert.False(dlg.CompleteDown);
                    Assert.DoesNotContain(answer.Seen, s => s.Contains("Restart now to update?"));
                    update.Save(conf.LocalPath, "update.xml");
                    Run(download.PerformClick, () => dlg.CompleteDown);
                    Assert.Equal(File.ReadAllText(Served("doc/VoyageDistance.txt")),
                        File.ReadAllText(Path.Combine(conf.LocalPath, "doc/VoyageDistance.txt")));
                    Assert.Contains(answer.Seen, s => s.Contains("Restart now to update?"));
                }
            }
            finally
            {
                dlg.CompleteDown = false;
                dlg.Hide();
                Directory.Delete(conf.LocalPath, true);
            }
        }

        [Fact]
        public void CheckForUpdate_WithTheSameBuild_FindsNone()
        {
            SystemConfigure conf = TestProgram.StartService();
            string dir = Path.Combine(Path.GetTempPath(), "tn-same-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Served("release.xml"), Path.Combine(dir, "release.xml"));
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                using (Answer answer = new Answer(DialogResult.OK))
                {
                    Run(delegate { LiveUpdateDlg.Instance().CheckUpdate(false); }, () => !LiveUpdateDlg.Instance().IsRunning);
                    Assert.False(LiveUpdateDlg.Instance().ExistNewRelease);
                    Assert.False(Directory.Exists(conf.LocalPath));
                    Assert.Contains(answer.Seen, s => s.Contains("You are using the latest release."));
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The processes running the given exe (under Mono they are all named mono-sgen).
        /// </summary>
        private static Process[] Running(string exe)
        {
            return Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(id => id.All(char.IsDigit))
                .Where(id => { try { return File.ReadAllText("/proc/" + id + "/cmdline").Contains(exe); } catch (IOException) { return false; } })
                .Select(id => Process.GetProcessById(int.Parse(id))).ToArray();
        }

        /// <summary>
        /// The program started from a folder whose download folder holds update.xml and, or not,
        /// the file it lists (StartTool's two branches).
        /// </summary>
        [Theory]
        [InlineData(true)]  // handed to update.exe, which puts the files in place and starts the program again
        [InlineData(false)] // a listed file missing: the program starts as it is
        public void Start_HandsAWaitingUpdateToUpdateExe(bool complete)
        {
            // the program under a name of its own, so that only its own processes are found and ended
            string name = "TnHandOff" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string dir = Path.Combine(Path.GetTempPath(), name);
            string download = Path.Combine(dir, "download");
            Directory.CreateDirectory(Path.Combine(download, "doc"));
            Directory.CreateDirectory(Path.Combine(dir, "conf"));
            foreach (string file in Directory.GetFiles(TestProgram.Folder, "*.dll").Select(Path.GetFileName)
                .Concat(new[] { "update.exe", "release.xml", "conf/ports", "conf/alias" }))
            {
                File.Copy(Path.Combine(TestProgram.Folder, file), Path.Combine(dir, file));
            }
            string exe = name + ".exe";
            File.Copy(Path.Combine(TestProgram.Folder, "TeldeNix.VoyageDistance.exe"), Path.Combine(dir, exe));
            File.Copy(Path.Combine(TestProgram.Folder, "TeldeNix.VoyageDistance.exe.config"), Path.Combine(dir, name + ".exe.config"));
            // what Check for update and Download leave there
            U.ProductInfo online = new U.ProductInfo();
            online.Load(Served("release.xml"));
            online.Save(download, "update.xml");
            File.Copy(Served("release.xml"), Path.Combine(download, "release.xml"));
            File.Copy(Served("readme.txt"), Path.Combine(download, "readme.txt"));
            if (complete)
                File.Copy(Served("doc/VoyageDistance.txt"), Path.Combine(download, "doc/VoyageDistance.txt"));

            ProcessStartInfo info = new ProcessStartInfo("mono", exe);
            info.WorkingDirectory = dir;
            info.UseShellExecute = false;
            Process first = Process.Start(info);
            try
            {
                // the main window's set-up writes conf/workspaces.xml: the program is up
                Assert.True(Ui.Wait(() => File.Exists(Path.Combine(dir, "conf/workspaces.xml")), 120000), "the program did not come up");
                Thread.Sleep(1000);
                Assert.Equal(complete, first.HasExited);
                Assert.Single(Running(exe));
                Assert.Equal(!complete, Directory.Exists(download));
                Assert.Equal(complete, File.Exists(Path.Combine(dir, "doc/VoyageDistance.txt")));
                Assert.Contains(complete ? "<build>2</build>" : "<build>1</build>", File.ReadAllText(Path.Combine(dir, "release.xml")));
                Assert.Equal(complete, File.Exists(Path.Combine(dir, "readme.txt")));
            }
            finally
            {
                foreach (Process p in Running(exe))
                {
                    p.Kill();
                    p.WaitForExit(10000);
                }
                Directory.Delete(dir, true);
            }
        }
    }
}
