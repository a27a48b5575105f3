/*
 * Drives the main window's login and web-service paths against the voyage service process that
 * TestProgram.StartService launches, and answers the dialogs through LoginDriver's timer. Each
 * test starts logged out. Some tests set IsLogin and Session_id directly to skip the dialog, then
 * call WSRequestProxy, which is Init'ed before any request. The MainForm is created once and kept
 * in a static field across test instances. Dispose clears the login state so the next test starts
 * from the same point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using TeldeNix.VoyageDistance;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.login;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.VDWebService1;
using TeldeNix.VoyageDistance.WebService;
using Xunit;

namespace TeldeNix.Tests
{
    public class ServiceLoginTests : IDisposable
    {
        // One main window for the class, as the program has one: it joins the login to the plan
        // grid (GetAuthoriation) and to WSRequestProxy.SessionTimeOut.
        private static MainForm _form;
        /// <summary>
        /// StartService launches the service process only on its first call. Each instance then
        /// reaches it through the same configuration singleton.
        /// </summary>
        private readonly SystemConfigure _conf = TestProgram.StartService();

        public ServiceLoginTests()
        {
            // xUnit builds a new instance for each test, so this null check keeps one MainForm for
            // the whole class.
            if (_form == null)
                _form = new MainForm();
            _conf.IsLogin = false;
        }

        public void Dispose()
        {
            _conf.IsLogin = false;
            _conf.Session_id = null;
        }

        /// <summary>
        /// Turns a message code into its message name for the current language, which is the text
        /// the dialog shows.
        /// </summary>
        private static string Name(string code)
        {
            string name;
            MsgDesResourceProvider.Instance().GetMessageName(code, out name);
            return name;
        }

        [Theory]
        [InlineData("alice", "secret", "SS_10111")] // reaches the stand-in: the licence check refuses
        [InlineData("", "secret", "MF_10000")]      // no user name: refused before any request
        [InlineData("alice", "", "MF_10001")]       // no password: likewise
        public void GetDistance_AsksForTheLogin_AndEachRefusalKeepsItOut(string user, string password, string code)
        {
            using (LoginDriver login = new LoginDriver(user, password))
            {
                // While logged out, this click opens the login dialog. The driver types the
                // credentials, clicks once, closes the one message shown with OK, and then cancels
                // the dialog.
                _form.Plan.getDistanceButton_Click();
                // Assert.Single requires exactly one message dialog, and that dialog's text must
                // contain the expected code's message.
                Assert.Contains(Name(code), Assert.Single(login.Seen));
                Assert.Equal(1, login.Cancelled);
            }
            Assert.False(_conf.IsLogin);
        }

        [Fact]
        public void SessionTimeOut_AsksToLogInAgain()
        {
            // Logged in but with no session id, as Dispose leaves it. The request returns null and
            // the session-timeout message leads back to the login dialog.
            _conf.IsLogin = true;
            Assert.True(WSRequestProxy.Instance().Init());
            // A null user means the driver never types into the login dialog; it only cancels it.
            using (LoginDriver login = new LoginDriver(null, null))
            {
                Assert.Null(WSRequestProxy.Instance().InvokeRequestVoyage(new[] { "JPTYO", "USLAX" }, "", "", "", "-1"));
                Assert.Contains(Name(Constants.SS_10116), Assert.Single(login.Seen));
                // Any count of cancels above zero is accepted, not just one.
                Assert.NotEqual(0, login.Cancelled);
            }
            Assert.False(_conf.IsLogin);
        }

        [Fact]
        public void Init_WhenTheVoyageServiceAddressAnswersNotFound_FailsWithTheProtocolError()
        {
            // A services address (served from the stand-in's update folder) whose client_conf.cfg
            // names a voyage service that is not there.
            string dir = Path.Combine(TestProgram.Folder, "update", "moved");
            Directory.CreateDirectory(dir);
            // The downloaded client_conf.cfg is saved with every "/voyage" replaced by "/moved",
            // so the voyage service address it names leads to a path the service does not serve.
            File.WriteAllText(Path.Combine(dir, "client_conf.cfg"),
                new WebClient().DownloadString(_conf.ServicesUrl).Replace("/voyage", "/moved"));
            _conf.ServicesUrl = _conf.ServicesUrl.Replace("client_conf.cfg", "update/moved/");
            MessageManager messages = MessageManager.Instance();
            // The last message is reached through the private _lastMessage field by reflection, so
            // its earlier value can be written back afterwards.
            FieldInfo shown = typeof(MessageManager).GetField("_lastMessage", BindingFlags.NonPublic | BindingFlags.Instance);
            object before = shown.GetValue(messages);
            try
            {
                Assert.False(WSRequestProxy.Instance().Init());
                // Init returns false and records the protocol error code as the last message.
                Assert.Equal(Constants.PROTOCAL_ERROR, messages.LastMessage.SystemCode);
            }
            finally
            {
                shown.SetValue(messages, before); // an error outranks every later message in the status bar
                // The recursive delete also removes the rewritten client_conf.cfg.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ReqVoyage_AcrossThePacific_GivesLegsThatStopAtTheDateLine()
        {
            // A session id plus IsLogin lets the request go straight to the service without
            // opening the login dialog.
            _conf.IsLogin = true;
            _conf.Session_id = "test";
            Assert.True(WSRequestProxy.Instance().Init());
            VoyageMsgVO msg = (VoyageMsgVO)WSRequestProxy.Instance().InvokeRequestVoyage(new[] { "JPTYO", "USLAX" }, "", "", "", "-1");

            // There is one leg per port, in order. The first leg, the starting port, has no
            // routes.
            Assert.Equal(new[] { "JPTYO", "USLAX" }, msg.legList.Select(l => l.point_cd));
            Assert.Empty(msg.legList[0].routeList);
            LegVO leg = msg.legList[1];
            Assert.Equal("RPURA", leg.rp_idStr);
            Assert.InRange(leg.distance, 4700, 4900); // the great circle, Tokyo Bay to Los Angeles
            // The leg's distance must equal the sum of its routes' distances to two decimal
            // places.
            Assert.Equal(leg.distance, leg.routeList.Sum(r => r.distance), 2);
            // Points are "x,y" pairs separated by '|', and every longitude must lie within
            // -180..180.
            string[] points = leg.routeList[1].pointset.Split('|');
            Assert.All(points, p => Assert.InRange(double.Parse(p.Split(',')[0], CultureInfo.InvariantCulture), -180, 180));
            // If no point starts with "180,", edge is -1 and indexing throws, which fails the
            // test. Otherwise "180,35.2" gives ",35.2" after Substring(3), and the next point
            // "-180,35.2" gives the same after Substring(4).
            int edge = Array.FindIndex(points, p => p.StartsWith("180,"));
            Assert.Equal(points[edge].Substring(3), points[edge + 1].Substring(4)); // (180,y),(-180,y)
            Assert.StartsWith("-180,", points[edge + 1]);
        }

        [Fact]
        public void ReqDistanceInfo_MeasuresEachPortFromThePortBefore()
        {
            _conf.IsLogin = true;
            _conf.Session_id = "test";
            Assert.True(WSRequestProxy.Instance().Init());
            // The arguments are the path as '|'-separated "x,y" points, the port codes, and each
            // port's index in that path. NGLOS at (0,0) gets 0. SGSIN at (1,1) goes via (1,0), two
            // degrees, so 120. CNSHA at (2,1) is one degree of longitude at latitude 1, about
            // 60·cos 1°, so 59.99.
            DistanceMsgVO msg = (DistanceMsgVO)WSRequestProxy.Instance().InvokeRequestDesignVoyage(
                "0,0|1,0|1,1|2,1", "NGLOS|SGSIN|CNSHA", "0|2|3");

            Assert.Equal(new[] { "NGLOS", "SGSIN", "CNSHA" }, msg.legList.Select(l => l.point_cd));
            Assert.Equal(new[] { 0, 120, 59.99 }, msg.legList.Select(l => l.distance)); // a minute of arc a mile
        }
    }

    /// <summary>
    /// Works the login dialog as a user would: types the name and password and clicks Log in once
    /// (or, with a null name, does nothing in it), then cancels it. Every other dialog is closed
    /// with OK, and its text kept.
    /// </summary>
    sealed class LoginDriver : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread even while a modal dialog runs its own loop, so
        /// the handler can change the forms directly.
        /// </summary>
        private readonly Timer _timer = new Timer();
        /// <summary>
        /// Holds the text of each non-login dialog closed, in the order they closed.
        /// </summary>
        public readonly List<string> Seen = new List<string>();
        public int Cancelled;

        public LoginDriver(string user, string password)
        {
            // With a null user, typed starts true, so the login dialog is only ever cancelled.
            bool typed = user == null;
            _timer.Interval = 100;
            _timer.Tick += delegate
            {
                // The open modal forms are checked every 100 ms. A non-login dialog is handled
                // first, so a message shown over the login dialog is closed before the login
                // dialog is cancelled.
                List<Form> modal = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList();
                Form tip = modal.FirstOrDefault(f => !(f is LoginForm));
                Form login = modal.FirstOrDefault(f => f is LoginForm);
                if (tip != null)
                {
                    Seen.Add(Ui.Texts(tip));
                    tip.DialogResult = DialogResult.OK;
                }
                else if (login != null && !typed)
                {
                    typed = true;
                    login.Controls.Find("loginUserTextBox", true)[0].Text = user;
                    login.Controls.Find("loginPwdTextBox", true)[0].Text = password;
                    Button button = (Button)login.Controls.Find("loginButton", true)[0];
                    // BeginInvoke queues the click so this tick returns first. Any message box the
                    // click opens is then met by a later tick.
                    login.BeginInvoke((MethodInvoker)button.PerformClick);
                }
                else if (login != null)
                {
                    // Counts each time the login dialog is cancelled, including repeat openings.
                    Cancelled++;
                    login.DialogResult = DialogResult.Cancel;
                }
            };
            _timer.Start();
        }

        public void Dispose()
        {
            // Disposing the timer stops the ticks, so no later dialog is answered.
            _timer.Dispose();
        }
    }
}
