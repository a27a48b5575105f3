/*
 * Exercises the shared utility library. It covers unit conversion, coordinate parsing and
 * formatting, the XML helper and update.exe's copy of it, DES and MD5, new-name generation, file
 * copy and create, the web service manager's status check, proxy settings read from the registry,
 * the logger, menu localization, and release comparison. Tests that touch files work under a
 * temporary folder made fresh for each instance and deleted in Dispose. Tests that change
 * process-wide state (thread culture, registry values, logger settings) put it back in finally
 * blocks.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using TeldeNix.Utilities;
using TeldeNix.Utilities.Encrypt;
using TeldeNix.Utilities.WebService;
using Xunit;

namespace TeldeNix.Tests
{
    public class UtilitiesTests : IDisposable
    {
        // the program's keys (003 Utils/Constants.cs: VD_KEY, TIP_KEY, TIP_VEC)
        private const string VdKey = "Td8vNx2q";
        /// <summary>
        /// TipKey and TipVec are used as a pair for the two-argument DES calls and the encrypted
        /// XML load. VdKey is used alone with the single-key form.
        /// </summary>
        private const string TipKey = "quvTLgezYZU4gDUJ88mo02yuc7CVbdnq";
        private const string TipVec = "WvkuqQ8/nh8=";
        /// <summary>
        /// A new GUID per instance means no two tests share files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tn-util-" + Guid.NewGuid().ToString("N"));

        public UtilitiesTests()
        {
            // Only this folder is created; subfolders such as "ws" are left to the code under
            // test.
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void UnitConversions_UseOneNauticalMileAs1852Metres()
        {
            // One nautical mile is 1.852 km: 10 NM gives 18.52 km, 12 knots gives 22.224 km/h, 36
            // hours over 24 gives 1.5 days. Converting to the same unit returns the value
            // unchanged.
            Assert.Equal(18.52m, UnitUtil.Convert(UnitUtil.UNIT_LONG.NM, 10m, UnitUtil.UNIT_LONG.KM));
            Assert.Equal(10m, UnitUtil.Convert(UnitUtil.UNIT_LONG.KM, 18.52m, UnitUtil.UNIT_LONG.NM));
            Assert.Equal(22.224m, UnitUtil.Convert(UnitUtil.UNIT_SPEED.KNOT, 12m, UnitUtil.UNIT_SPEED.KMH));
            Assert.Equal(12m, UnitUtil.Convert(UnitUtil.UNIT_SPEED.KMH, 22.224m, UnitUtil.UNIT_SPEED.KNOT));
            Assert.Equal(1.5m, UnitUtil.Convert(UnitUtil.UNIT_TIME.HOUR, 36m, UnitUtil.UNIT_TIME.DAY));
            Assert.Equal(36m, UnitUtil.Convert(UnitUtil.UNIT_TIME.DAY, 1.5m, UnitUtil.UNIT_TIME.HOUR));
            Assert.Equal(7m, UnitUtil.Convert(UnitUtil.UNIT_LONG.NM, 7m, UnitUtil.UNIT_LONG.NM));
        }

        [Theory]
        [InlineData("31\u274B14'0\"N,121\u274B29'0\"E", 121 + 29 / 60d, 31 + 14 / 60d)] // the ports file's form
        [InlineData("151\u274B12'0\"W,33\u274B52'30\"S", -151.2, -33.875)]             // longitude first; W and S negative
        [InlineData("5dS,10\u274B30'E", 10.5, -5)]                                      // degrees only, no seconds
        public void ParseDMS_GivesLongitudeThenLatitude(string dms, double lon, double lat)
        {
            // The string is split on the separator and longitude comes back first, even when
            // latitude is written first. "31…14'N,121…29'E" gives 121.4833… and 31.2333… (29/60 =
            // 0.4833). 33°52'30"S is 33 + 52/60 + 30/3600 = 33.875, made negative for S. In the
            // third row 'd' ends the degrees.
            BaseCoordinate[] c = Coordinate.ParseDMS(dms, ',');
            Assert.Equal(lon, c[0].Decimal, 9);
            Assert.Equal(lat, c[1].Decimal, 9);
        }

        [Theory]
        [InlineData("121.5,-33.875", "33\u274B52'30\"S 121\u274B30'0\"E")]
        [InlineData("-0.5,95", "90\u274B0'0\"N 0\u274B30'0\"W")] // latitude held to 90
        [InlineData("121.5", "")]
        public void ParseDecimalPos_WritesLatitudeThenLongitude(string pos, string expected)
        {
            // Takes "lon,lat" and writes latitude then longitude with hemisphere letters; 0.875°
            // becomes 52'30". Latitude 95 is written as 90 N, and input with no second number
            // gives "".
            Assert.Equal(expected, Coordinate.ParseDecimalPos(pos));
        }

        [Fact]
        public void ParseDecimalPos_OfAPoint_UnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, yet parsing and formatting here must
            // still read and write the point. The thread culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(new PointF(121.5f, -33.875f), PointUtil.Parse("121.5,-33.875", ','));
                Assert.Equal("33\u274B52'30\"S 121\u274B30'0\"E", Coordinate.ParseDecimalPos(new PointF(121.5f, -33.875f)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ParseDMS_WithoutTheSeparator_GivesNull()
        {
            // Input with no separator gives null rather than a one-element array.
            Assert.Null(Coordinate.ParseDMS("31\u274B14'0\"N", ','));
        }

        [Fact]
        public void XmlUtil_LoadsBackWhatItSaved()
        {
            string path = Path.Combine(_dir, "ws", "voyage.xml");
            // The "ws" folder does not exist yet under the fresh temp folder when the root-only
            // file is written.
            XmlUtil.WriteXmlOnlyRoot("voyage", path);
            XmlUtil xml = new XmlUtil(path);
            xml.AddParentNode("legs");
            xml.AddChildNode("/voyage/legs", "leg");
            // leg[last()] picks the leg just added, so each id lands on its own element.
            xml.AddAttribute("/voyage/legs/leg[last()]", "id", "1");
            xml.AddChildNode("/voyage/legs", "leg");
            xml.AddAttribute("/voyage/legs/leg[last()]", "id", "2");
            xml.SetXmlNodeValue("/voyage/legs/leg[@id='2']", "Shanghai");
            xml.SaveXmlDocument();
            XmlUtil.WriteXmlOnlyRoot("voyage", path); // leaves an existing file alone

            XmlUtil loaded = new XmlUtil();
            Assert.True(loaded.LoadFile(path));
            // With an attribute name, GetXmlNodesValue returns that attribute from each matching
            // node in document order.
            Assert.Equal(new[] { "1", "2" }, loaded.GetXmlNodesValue("/voyage/legs/leg", "id"));
            Assert.Equal("Shanghai", loaded.GetXmlNodeValue("/voyage/legs/leg[@id='2']"));
            // A node that does not exist, asked for an attribute, yields "" rather than null.
            Assert.Equal("", loaded.GetXmlNodeValue("/voyage/legs/leg[@id='3']", "id"));
            Assert.Equal(2, loaded.GetChildCount("/voyage/legs"));
        }

        [Fact]
        public void XmlUtil_LoadFileWithKey_ReadsTheEncryptedConf()
        {
            string path = Path.Combine(_dir, "ports");
            // The file holds the XML DES-encrypted with key and vector. LoadFile with the same
            // pair decrypts it before parsing, and the Chinese name must survive the round trip.
            File.WriteAllText(path, DES.EncryptString(TipKey, TipVec, "<ports><port id=\"7\" name=\"上海\"/></ports>"));
            XmlUtil xml = new XmlUtil();
            xml.LoadFile(path, TipKey, TipVec);
            Assert.Equal("上海", xml.GetXmlNodeValue("/ports/port[@id='7']", "name"));
        }

        [Fact]
        public void XmlUtil_DeleteAttribute_PassesOverCommentsAndText()
        {
            string path = Path.Combine(_dir, "workspaces.xml");
            // A comment node and a text node sit among the workspace elements, ahead of the one to
            // change.
            File.WriteAllText(path, "<workspaces><!-- the default one -->text<workspace type=\"default\"/><workspace type=\"other\"/></workspaces>");
            XmlUtil xml = new XmlUtil(path);
            // Removes the type attribute from the child whose type is "default", passing over the
            // comment and text. A node without the attribute then reads as null.
            xml.DeleteAttribute("/workspaces", "type", "default");
            Assert.Equal(new string[] { null, "other" }, xml.GetXmlNodesValue("/workspaces/workspace", "type"));
            // update.exe's copy
            TeldeNix.Update.XmlUtil copy = new TeldeNix.Update.XmlUtil(path);
            copy.DeleteAttribute("/workspaces", "type", "other");
            // The copy still finds "default" on the first workspace, so the earlier deletion was
            // not written to the file.
            Assert.Equal(new string[] { "default", null }, copy.GetXmlNodesValue("/workspaces/workspace", "type"));
        }

        [Fact]
        public void DES_RoundTripsWithTheProgramsKeys()
        {
            // The single-key form returns byte values as two hex digits joined by dashes, such as
            // "3F-A0", which the regex checks.
            string single = DES.EncryptString("张三 user", VdKey);
            Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2})*$", single);
            Assert.Equal("张三 user", DES.DecryptString(single, VdKey));
            Assert.Equal("张三 user", DES.DecryptString(TipKey, TipVec, DES.EncryptString(TipKey, TipVec, "张三 user")));
            // Assert.Throws needs exactly System.Exception, so decrypting text that is not
            // ciphertext must throw that type and not a subclass.
            Assert.Throws<Exception>(() => DES.DecryptString(TipKey, TipVec, "<ports/>"));
        }

        [Theory]
        [InlineData(true, "900150983cd24fb0d6963f7d28e17f72")]
        [InlineData(false, "900150983CD24FB0D6963F7D28E17F72")]
        public void MD5_SimpleEncode_GivesTheHexDigest(bool lower, string expected)
        {
            // The MD5 digest of "abc" as 32 hex digits, in lower or upper case by the flag.
            Assert.Equal(expected, MD5.SimpleEncode("abc", lower));
        }

        [Fact]
        public void GenNewName_TakesTheFirstNumberItsProviderHasNotSeen()
        {
            // With no names seen, number 1 is used: the prefix, "(1)", then the second argument.
            Assert.Equal("CV(1)", FileUtil.GenNewName("CV", "", new NameProvider(new string[0])));
            Assert.Equal("New(3)Category", FileUtil.GenNewName("New", "Category",
                new NameProvider(new[] { "New(1)Category", "New(2)Category" }.ToList())));
            File.WriteAllText(Path.Combine(_dir, "Dup(1)a.voy"), "");
            Directory.CreateDirectory(Path.Combine(_dir, "Dup(2)a.voy"));
            string old = Path.Combine(_dir, "a.voy");
            // A file Dup(1)a.voy and a folder Dup(2)a.voy exist. The file provider only counts
            // files, so it skips 1 and takes 2. The directory provider only counts folders and
            // takes 1. Only the file name of the full old path is appended.
            Assert.Equal("Dup(2)a.voy", FileUtil.GenNewName("Dup", old, new FileNameProvider()));
            Assert.Equal("Dup(1)a.voy", FileUtil.GenNewName("Dup", old, new DirNameProvider()));
        }

        [Fact]
        public void CopyFileAndCreateFile_TakeABareNameAndRenameClearOfFiles()
        {
            string src = Path.Combine(_dir, "a.voy");
            File.WriteAllText(src, "<voyage/>");
            File.WriteAllText(Path.Combine(_dir, "New(1)a.voy"), "<voyage/>");
            // RENAME on an existing source makes a new name beside it. New(1)a.voy is taken, so it
            // gives New(2)a.voy, and the existing file keeps its content.
            Assert.Equal(Path.Combine(_dir, "New(2)a.voy"), FileUtil.CreateFile(src, FileUtil.OPERTYPE.RENAME));
            Assert.Equal("<voyage/>", File.ReadAllText(Path.Combine(_dir, "New(1)a.voy")));
            // A bare name with no folder resolves against the current directory, so it is deleted
            // in finally.
            string bare = "tn-util-" + Guid.NewGuid().ToString("N") + ".voy";
            try
            {
                Assert.Equal(bare, FileUtil.CopyFile(src, bare, FileUtil.OPERTYPE.NONE));
                Assert.Equal("<voyage/>", File.ReadAllText(bare));
                // DELETE on an existing file returns the same name and leaves the file empty.
                Assert.Equal(bare, FileUtil.CreateFile(bare, FileUtil.OPERTYPE.DELETE));
                Assert.Equal("", File.ReadAllText(bare));
            }
            finally
            {
                File.Delete(bare);
            }
        }

        [Fact]
        public void WebServiceManager_ReadsALocalWsdlFileAndFetchesASecureAddress()
        {
            string path = Path.Combine(_dir, "client.wsdl");
            // Twelve lines and then "支持" are written with a UTF-8 byte order mark, to be read as a
            // local file rather than fetched.
            File.WriteAllText(path, string.Concat(Enumerable.Repeat("服务\n", 12)) + "支持", new UTF8Encoding(true));
            string line;
            // All thirteen out parameters share one variable, and it must end up holding the
            // thirteenth line.
            Assert.True(WebServiceManager.Instance().NetworkStatusTest(path, new HttpProxy(), out line, out line, out line, out line,
                out line, out line, out line, out line, out line, out line, out line, out line, out line));
            Assert.Equal("支持", line);
            // Nothing listens on port 1 of localhost, so this https address must surface as a
            // WebException.
            Assert.Throws<WebException>(() => WebServiceManager.Instance().NetworkStatusTest("https://localhost:1/client_conf.cfg", new HttpProxy()));
        }

        [Fact]
        public void HttpProxy_ReadsTheSystemProxySettings()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings");
            string[] names = { "ProxyEnable", "ProxyServer", "ProxyOverride" };
            // The existing values are saved, as null when absent. The finally block writes them
            // back or deletes the ones that were absent.
            object[] saved = names.Select(n => key.GetValue(n)).ToArray();
            try
            {
                // Without ProxyEnable, asking for the system setting turns UseHttpProxy back off.
                key.DeleteValue("ProxyEnable", false); // none set: no proxy
                HttpProxy none = new HttpProxy { UseHttpProxy = true, UseIEProxySetting = true };
                Assert.False(none.UseHttpProxy);
                key.SetValue("ProxyEnable", 1);
                // ProxyServer holds one entry per scheme. The http entry's host and port are
                // taken, and "<local>" in ProxyOverride sets BypassProxyOnLocal.
                key.SetValue("ProxyServer", "http=proxy.example:3128;https=proxy.example:3129");
                key.SetValue("ProxyOverride", "<local>");
                HttpProxy proxy = new HttpProxy { UseHttpProxy = true, UseIEProxySetting = true };
                Assert.Equal(new object[] { true, true, "proxy.example", "3128" },
                    new object[] { proxy.UseHttpProxy, proxy.BypassProxyOnLocal, proxy.ProxyAddress, proxy.ProxyPort });
            }
            finally
            {
                for (int i = 0; i < names.Length; i++)
                {
                    if (saved[i] == null)
                        key.DeleteValue(names[i], false);
                    else
                        key.SetValue(names[i], saved[i]);
                }
                key.Close();
            }
        }

        [Fact]
        public void Logger_AtLevelOne_WritesErrorsOnly()
        {
            // The logger is a singleton, so its target, level and file name are reset in finally
            // for the tests after this one.
            Logger log = Logger.Instance();
            log.TargetTp = Logger.TargetType.FILE;
            log.FileName = Path.Combine(_dir, "log.txt");
            log.LogLevel = 1;
            try
            {
                log.LError("disk full");
                log.LInfo("saved");
                log.LDebug("tick");
                // At level 1 only LError writes, and the single line ends with the level word and
                // the message.
                Assert.EndsWith(" Error disk full", File.ReadAllLines(log.FileName).Single());
            }
            finally
            {
                log.TargetTp = Logger.TargetType.CONSOLE;
                log.LogLevel = 3;
                log.FileName = "";
            }
        }

        [Fact]
        public void SetLang_TakesAMenuStripWithASeparatorAtTopLevel()
        {
            using (Form form = new Form())
            {
                MenuStrip menu = new MenuStrip();
                menu.Items.Add(new ToolStripMenuItem("File"));
                menu.Items.Add(new ToolStripSeparator());
                form.Controls.Add(menu);
                // SetLang must not throw on a separator among the top-level items, which is not a
                // ToolStripMenuItem.
                LocaleUtil.SetLang(Thread.CurrentThread.CurrentUICulture.Name, form, typeof(TeldeNix.VoyageDistance.login.LoginForm));
            }
        }

        /// <summary>
        /// Each release lists two files with equal versions. Only b.dll's size varies, so a size
        /// other than the local 2 is the one file difference.
        /// </summary>
        private static ProductInfo Release(string name, string version, string build, string reversion, long bSize)
        {
            ProductInfo p = new ProductInfo { ProductName = name, ProductVersion = version, ProductBuild = build, ProductReversion = reversion };
            p.Files.Add(new ReleaseFileInfo { FileName = "a.dll", FileSize = 1, Version = "1.0.0.0" });
            p.Files.Add(new ReleaseFileInfo { FileName = "b.dll", FileSize = bSize, Version = "1.0.0.0" });
            return p;
        }

        [Theory]
        [InlineData("TeldeNix", "1.10", "1", "0", 3, "b.dll")] // newer version, compared as numbers
        [InlineData("TeldeNix", "1.9", "10", "0", 3, "b.dll")] // newer build, compared as numbers
        [InlineData("TeldeNix", "1.9", "9", "1", 3, "b.dll")]  // newer reversion
        [InlineData("TeldeNix", "2.0", "0", "0", 2, null)]     // newer, but no file differs
        [InlineData("TeldeNix", "1.9", "9", "0", 3, null)]     // same release
        [InlineData("TeldeNix", "1.9", "8", "5", 3, null)]     // older build
        [InlineData("TeldeNix", "1.8", "9", "9", 3, null)]     // older version
        [InlineData("Other", "2.0", "0", "0", 3, null)]        // another product
        public void Compare_ListsTheChangedFilesOfANewerRelease(string name, string version, string build, string reversion, long bSize, string expected)
        {
            ProductInfo local = Release("TeldeNix", "1.9", "9", "0", 2);
            // Compare gives null for another product or a release that is not newer, checking
            // version, then build, then reversion as numbers (1.10 > 1.9, build 10 > 9). It also
            // gives null when no file differs. In the first row 1.10 is newer and b.dll's size 3
            // differs from 2, giving "b.dll".
            ProductInfo diff = Release(name, version, build, reversion, bSize).Compare(local);
            Assert.Equal(expected, diff == null ? null : string.Join(",", diff.Files.Select(f => f.FileName)));
        }

        [Fact]
        public void ReleaseFileInfo_OfADllOrExe_ReadsItsVersionWithoutLoadingIt()
        {
            string native = Path.Combine(_dir, "native.dll");
            string managed = Path.Combine(_dir, "managed.exe");
            File.WriteAllText(native, "MZ, not a .NET assembly");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VoyageService.exe"), managed);
            // A file that starts with MZ but is not a .NET assembly gives an empty version in both
            // the library and update.exe's copy.
            Assert.Equal("", new ReleaseFileInfo(native).Version);
            Assert.Equal("", new TeldeNix.Update.ReleaseFileInfo(native).Version); // update.exe's copy
            Assert.Equal("1.0.0.0", new ReleaseFileInfo(managed).Version);
            // The managed file's version is read without loading it, so no assembly in this domain
            // has its path.
            Assert.DoesNotContain(AppDomain.CurrentDomain.GetAssemblies(), a => !a.IsDynamic && a.Location == managed);
            // Equals(null) returns false rather than throwing.
            Assert.False(new ReleaseFileInfo(native).Equals(null));
        }
    }
}
