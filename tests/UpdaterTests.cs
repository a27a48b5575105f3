using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using U = TeldeNix.Utilities;

namespace TeldeNix.Tests
{
    /// <summary>
    /// update.exe run as the README says: `mono update.exe name download update.xml release.xml conf`
    /// from the program's folder (update.exe sits there too).
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        // update.exe kills every process of the name it is given, so use a name nothing runs
        private const string Name = "TeldeNixUpdaterTestProgram";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tn-update-" + Guid.NewGuid().ToString("N"));
        private string _output;

        public UpdaterTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "download", "lib"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update.exe"), Path.Combine(_dir, "update.exe"));
            Write("a.txt", "old");
            Write("release.xml", "old release");
            Write("download/a.txt", "new");
            Write("download/lib/b.txt", "new b");
            Write("download/release.xml", "new release");
            // update.xml as the program's UpdateManager.CheckUpdate writes it
            U.ProductInfo update = new U.ProductInfo { ProductName = "TeldeNix", ProductVersion = "1.1", ProductBuild = "2", ProductReversion = "0" };
            update.Files.Add(new U.ReleaseFileInfo { FileName = "a.txt", FileSize = 3 });
            update.Files.Add(new U.ReleaseFileInfo { FileName = "lib/b.txt", FileSize = 5 });
            update.Save(Path.Combine(_dir, "download"), "update.xml");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private void Write(string file, string text)
        {
            File.WriteAllText(Path.Combine(_dir, file), text);
        }

        private string Read(string file)
        {
            string path = Path.Combine(_dir, file);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        private int Run(string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "update.exe " + args)
            {
                WorkingDirectory = _dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process p = Process.Start(psi))
            {
                _output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void Update_PutsTheFilesInPlaceAndDeletesTheDownloadFolder()
        {
            Assert.True(Run(Name + " download update.xml release.xml conf") == 0, _output);
            Assert.Equal("new", Read("a.txt"));
            Assert.Equal("new b", Read("lib/b.txt"));
            Assert.Equal("new release", Read("release.xml"));
            // the backup (download/bakup) goes with the download folder
            Assert.False(Directory.Exists(Path.Combine(_dir, "download")));
        }

        [Theory]
        [InlineData("release.xml", false)] // its copy fails after the listed files were copied: rolled back from download/bakup
        [InlineData("lib/b.txt", false)]   // a listed file is missing: nothing is copied
        [InlineData("release.xml", true)]  // the list has update.exe too, which the program fetched into its folder already
        public void BrokenDownload_LeavesTheProgramAsItWas(string missing, bool updater)
        {
            if (updater)
            {
                U.ProductInfo update = new U.ProductInfo();
                update.Load(Path.Combine(_dir, "download", "update.xml"));
                update.Files.Add(new U.ReleaseFileInfo { FileName = "update.exe", FileSize = 1 });
                update.Save(Path.Combine(_dir, "download"), "update.xml");
                File.Copy(Path.Combine(_dir, "update.exe"), Path.Combine(_dir, "download", "update.exe"));
            }
            File.Delete(Path.Combine(_dir, "download", missing));
            Assert.True(Run(Name + " download update.xml release.xml conf") == 0, _output);
            Assert.Equal("old", Read("a.txt"));
            Assert.Null(Read("lib/b.txt"));
            Assert.Equal("old release", Read("release.xml"));
            Assert.True(File.Exists(Path.Combine(_dir, "update.exe")));
            Assert.False(Directory.Exists(Path.Combine(_dir, "download")));
        }

        [Fact]
        public void FewerThanFiveArguments_ChangeNothing()
        {
            Assert.True(Run(Name + " download update.xml release.xml") == 0, _output);
            Assert.Equal("old", Read("a.txt"));
            Assert.Equal("new", Read("download/a.txt"));
        }
    }
}
