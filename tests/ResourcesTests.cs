/*
 * Checks that the program's resource files load: message text for each supported language, and
 * each screen built with the right constructor arguments gets its controls placed from its
 * resources rather than left at the origin. Both tests go through TestProgram.Load, which loads
 * the shared SystemConfigure singleton once and then resets the workspace. The language test
 * changes that shared singleton, so it puts the language back in a finally block and later tests
 * see the original language.
 */
using System;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using Xunit;

namespace TeldeNix.Tests
{
    public class ResourcesTests
    {
        [Theory]
        [InlineData(Constants.LANGUAGE.en_US, "user name")]
        [InlineData(Constants.LANGUAGE.zh_CHS, "用户名")]
        [InlineData(Constants.LANGUAGE.zh_CHT, "使用者名稱")]
        public void MessageTextComesInEachLanguage(Constants.LANGUAGE language, string part)
        {
            SystemConfigure conf = TestProgram.Load();
            // The configuration is a singleton shared by every test, so the language is saved here
            // and restored in the finally block even when an assertion fails.
            Constants.LANGUAGE before = conf.CurrLanguage;
            try
            {
                conf.CurrLanguage = language;
                string name, des;
                // GetMessage returns false for an unknown code. The name and description are
                // joined so the expected words may sit in either one.
                Assert.True(MsgDesResourceProvider.Instance().GetMessage(Constants.MFW_NAMENULL, out name, out des));
                Assert.Contains(part, name + des, StringComparison.OrdinalIgnoreCase);
                Assert.NotEqual("", conf.ResConf.GetString(Constants.S_Ok));
            }
            finally
            {
                conf.CurrLanguage = before;
            }
        }

        [Fact]
        public void EachScreenOpensLaidOutFromItsResources()
        {
            SystemConfigure conf = TestProgram.Load();
            // Loads the workspaces file and the Baltic workspace into their singletons before any
            // of the screens below is constructed.
            TeldeNix.VoyageDistance.Configure.Workspace.WorkspacesConfigure.Instance().LoadConfigure(conf.WorkspacesFile);
            TeldeNix.VoyageDistance.Configure.Workspace.WorkspacesConfigure.Instance().GetBalticWorkspace();
            Type[] screens =
            {
                typeof(TeldeNix.VoyageDistance.login.LoginForm), typeof(Options), typeof(VoyageInfoControl), typeof(VoyageInfoDlg),
                typeof(WorkspaceListView), typeof(TeldeNix.VoyageDistance.Gis.MapControl), typeof(AboutDlg),
                typeof(BalticCompareControl), typeof(BalticCompareDlg), typeof(NewVoyageDlg), typeof(ShowDistanceDlg),
                typeof(PlanVoyageControl), typeof(ShortTipDlg),
                typeof(TeldeNix.VoyageDistance.Email.EmailForm), typeof(TeldeNix.VoyageDistance.Email.MailSettingForm), typeof(TeldeNix.VoyageDistance.Email.SendingDialog),
            };
            foreach (Type type in screens)
            {
                // Only the three email screens take constructor arguments. Every other screen gets
                // an empty array, so Activator.CreateInstance picks its parameterless constructor.
                object[] args = type == typeof(TeldeNix.VoyageDistance.Email.EmailForm) ? new object[] { "", "", "", "" }
                    : type == typeof(TeldeNix.VoyageDistance.Email.MailSettingForm) ? new object[] { TeldeNix.VoyageDistance.Email.EMail.Instance() }
                    : type == typeof(TeldeNix.VoyageDistance.Email.SendingDialog) ? new object[] { new System.Net.Mail.SmtpClient() }
                    : new object[0];
                using (Control screen = (Control)Activator.CreateInstance(type, args))
                {
                    // Without its resources every control stays at 0,0.
                    var places = new System.Collections.Generic.HashSet<System.Drawing.Point>();
                    foreach (Control child in screen.Controls)
                        places.Add(child.Location);
                    // A screen with no child or one child passes. With two or more children, at
                    // least two distinct locations must appear: three children all at (0,0) give
                    // places.Count of 1 and fail with the type's name.
                    Assert.True(screen.Controls.Count < 2 || places.Count > 1, type.Name);
                }
            }
            // These singletons and the tool form are only checked to exist and get an icon, not
            // for layout.
            Assert.NotNull(MessageShowDlg.Instance());
            Assert.NotNull(TeldeNix.VoyageDistance.Controls.Update.LiveUpdateDlg.Instance());
            Assert.NotNull(AliasFindDlg.Instance());
            Assert.NotNull(DesignVoyageKitsForm.CurrToolForm().Icon);
        }
    }
}
