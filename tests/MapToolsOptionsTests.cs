/*
 * Tests drive the main window's map tools, Options dialogs, About box and status messages through
 * its menu and toolbar. MainWindow is an xUnit class fixture: one MainForm is built after
 * TestProgram.Load, shown and pumped until Shown fires, with its start dialogs cancelled, and then
 * shared by every test here. The test class constructor resets the map to zoom 40 centred on (10,
 * 20), which is where World and the pan arithmetic start. Settings tests change the configuration
 * and restore and save it in finally blocks, because later tests use the same window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using Xunit;
using Tools = SharpMap.Forms.MapImage.Tools;

namespace TeldeNix.Tests
{
    /// <summary>
    /// The main window as Program.Main opens it, shown once for these tests, its start dialogs answered.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        public readonly MainForm Form;

        public MainWindow()
        {
            TestProgram.Load();
            // Any dialog opened during construction or showing is cancelled. The loop pumps
            // messages until Shown fires, so start-up has finished before the first test.
            using (new Answer(DialogResult.Cancel))
            {
                Form = new MainForm();
                bool shown = false;
                Form.Shown += delegate { shown = true; };
                Form.Show();
                while (!shown)
                    Application.DoEvents();
            }
        }

        public void Dispose()
        {
            // Hides the message list a test may have left open, and answers No to any question the
            // close asks.
            MessageShowDlg.Instance().Hide();
            using (new Answer(DialogResult.No))
                Form.Close();
            Form.Dispose();
        }
    }

    /// <summary>
    /// Map tools, Options, About and the message display, used through the main window's menu and tool buttons.
    /// </summary>
    public class MapToolsOptionsTests : IClassFixture<MainWindow>
    {
        private readonly MainForm _form;
        private readonly SystemConfigure _conf = TestProgram.Load();
        private readonly SharpMap.Forms.MapImage _image;
        private readonly SharpMap.Map _view;

        public MapToolsOptionsTests(MainWindow window)
        {
            _form = window.Form;
            _image = _form.Map.MapImage;
            _view = _image.Map;
            // Runs for each test: Zoom is the view's width in map units, so 40 units span the
            // image width.
            _view.Zoom = 40;
            _view.Center = new SharpMap.Geometries.Point(10, 20);
        }

        private ToolStripItem Tool(string text)
        {
            // Requires the exact type ToolStrip. MenuStrip and StatusStrip derive from it and are
            // skipped.
            ToolStrip bar = _form.Controls.OfType<ToolStrip>().First(t => t.GetType() == typeof(ToolStrip));
            return bar.Items.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        private ToolStripMenuItem Menu(string text)
        {
            // Searches one level of drop-down items under each top-level menu; First throws when
            // no item has that text.
            return _form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .First(i => i.Text == text);
        }

        /// <summary>
        /// Opens Options with the menu item, lets fill set its fields, then clicks its OK; an Options still
        /// open afterwards (a setting refused) is cancelled. Other dialogs are answered OK; their texts are returned.
        /// </summary>
        private List<string> RunOptions(string item, Action<Options> fill)
        {
            List<string> seen = new List<string>();
            bool filled = false, busy = false;
            // A Windows Forms timer ticks inside the modal loop that Options' ShowDialog runs, so
            // it can answer dialogs while the menu click below has not returned.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Every modal form other than Options has its text recorded and is closed with
                    // OK on each tick.
                    List<Form> modal = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList();
                    foreach (Form other in modal.Where(f => !(f is Options)))
                    {
                        seen.Add(Ui.Texts(other));
                        other.DialogResult = DialogResult.OK;
                    }
                    Options options = modal.OfType<Options>().FirstOrDefault();
                    // Options is acted on only when it is the only modal form and no queued click
                    // is still running.
                    if (options == null || busy || modal.Count > 1)
                        return;
                    busy = true;
                    // outside the tick, so that the timer goes on answering the dialogs this opens
                    options.BeginInvoke((MethodInvoker)delegate
                    {
                        // a click that throws still leaves the next tick to cancel
                        try
                        {
                            if (!filled)
                                fill(options);
                            // First visit: fill and OK. A later visit means OK left Options open
                            // (a setting was refused), so it is cancelled.
                            Ui.Find<Button>(options, filled ? "cancelButton" : "okButton").PerformClick();
                        }
                        finally
                        {
                            // Set in finally, so a fill or click that throws still leads to a
                            // cancel on the next tick rather than a second fill.
                            filled = true;
                            busy = false;
                        }
                    });
                };
                timer.Start();
                // Returns only once Options has closed; the timer is then disposed.
                Menu(item).PerformClick();
            }
            return seen;
        }

        private static void Pump()
        {
            // Several rounds of DoEvents let queued messages, such as tool-button state changes,
            // be handled.
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        private static void Mouse(Control control, string handler, MouseButtons button, int x, int y)
        {
            // Calls a protected mouse handler by name on the control's runtime type, with a click
            // count of 1 and no wheel delta.
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        private void Click(MouseButtons button, int x, int y)
        {
            // A press and release at the same point with no move in between.
            Mouse(_image, "OnMouseDown", button, x, y);
            Mouse(_image, "OnMouseUp", button, x, y);
        }

        /// <summary>
        /// The world point under pixel (x, y) of the current view.
        /// </summary>
        private double[] World(int x, int y)
        {
            // Units per pixel is zoom over width. Screen y grows downward, so it is subtracted.
            // For example, with width 400 and zoom 40, ps = 0.1, and a point 30 px right and 20 px
            // up of centre is (13, 22).
            double ps = _view.Zoom / _image.ClientSize.Width;
            return new[] { _view.Center.X + (x - _image.ClientSize.Width / 2.0) * ps, _view.Center.Y - (y - _image.ClientSize.Height / 2.0) * ps };
        }

        /// <summary>
        /// Zoom in halves 40 to 20, zoom out doubles it to 80, and Centre keeps 40; each one
        /// recentres on the clicked point.
        /// </summary>
        [Theory]
        [InlineData("Zoom in", Tools.ZoomIn, 20.0)]
        [InlineData("Zoom out", Tools.ZoomOut, 80.0)]
        [InlineData("Centre", Tools.Center, 40.0)]
        public void ClickTools_CentreOnTheClickedPointAndZoomAsTheySay(string button, Tools tool, double zoom)
        {
            Tool(button).PerformClick();
            Pump();
            Assert.Equal(tool, _image.ActiveTool);
            Assert.True(((ToolStripButton)Tool(button)).Checked);

            int x = _image.ClientSize.Width / 2 + 30, y = _image.ClientSize.Height / 2 - 20;
            // Taken before the click, since the click moves the view.
            double[] clicked = World(x, y);
            Click(MouseButtons.Left, x, y);

            Assert.Equal(zoom, _view.Zoom, 6);
            Assert.Equal(clicked[0], _view.Center.X, 6);
            Assert.Equal(clicked[1], _view.Center.Y, 6);
        }

        [Fact]
        public void PanDragsTheView_ZoomToExtentsShowsTheWorld()
        {
            Tool("Pan").PerformClick();
            Pump();
            // Pan is the state with no active tool.
            Assert.Equal(Tools.None, _image.ActiveTool);
            double ps = _view.Zoom / _image.ClientSize.Width;
            Mouse(_image, "OnMouseDown", MouseButtons.Left, 100, 100);
            Mouse(_image, "OnMouseMove", MouseButtons.Left, 150, 80);
            Mouse(_image, "OnMouseUp", MouseButtons.Left, 150, 80);
            // The drag moves 50 px right and 20 px up, and the centre moves the opposite way: with
            // ps 0.1 it goes to (5, 18).
            Assert.Equal(10 - 50 * ps, _view.Center.X, 6);
            Assert.Equal(20 - 20 * ps, _view.Center.Y, 6);

            Tool("Zoom to extents").PerformClick();
            // Zoom to extents shows 360 units across, centred on the origin.
            Assert.Equal(360, _view.Zoom);
            Assert.Equal(0, _view.Center.X);
            Assert.Equal(0, _view.Center.Y);
        }

        [Fact]
        public void Ruler_MeasuresTheGreatCircle_ExitGoesBackToPanning()
        {
            // Distance unit index 0 is the one whose label reads NM in the display test.
            _conf.LongIdx = 0;
            _view.Zoom = _image.ClientSize.Width * 0.1;   // 0.1 degree a pixel
            Tool("Ruler").PerformClick();
            Pump();
            Assert.Equal(Tools.Ruler, _image.ActiveTool);
            Assert.True(((ToolStripButton)Tool("Ruler")).Checked);

            // 6 degrees of latitude along one meridian: 6 * 60.04 NM
            int x = _image.ClientSize.Width / 2;
            // The ruler takes right clicks. The two points are 60 px apart on one column, so 6
            // degrees of latitude; 6 × 60.04 = 360.24, shown as "360NM".
            Click(MouseButtons.Right, x, 150);
            Click(MouseButtons.Right, x, 90);
            Control display = _form.Map.Controls.OfType<TeldeNix.VoyageDistance.Controls.Map.DistanceDisplay>().Single();
            Assert.True(display.Visible);
            Assert.Equal("360NM", Ui.Find<Label>(display, "disLabel").Text);

            // Exit hides the display and returns to pan, with the Ruler button unchecked.
            Ui.Find<Button>(display, "exitButton").PerformClick();
            Pump();
            Assert.False(display.Visible);
            Assert.Equal(Tools.None, _image.ActiveTool);
            Assert.False(((ToolStripButton)Tool("Ruler")).Checked);
        }

        [Fact]
        public void DisplayOptions_AreSavedAndApplied_UnitsToThePlanLanguageToTheTexts()
        {
            // Kept so the UI culture the language switch changes can be restored.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // 100 NM is expected as 185 km after the switch (100 × 1.852 = 185.2), and 48 is
            // expected as 2.00 days.
            _form.Plan.Model.ResDistance = 100;
            _form.Plan.Model.ResDays = 48;
            _form.Plan.RefreshResult();
            Assert.Equal("100NM", Ui.Find<Label>(_form.Plan, "disUnitlabel").Text);
            // Posted before the switch, so the status text must be re-read in the new language.
            MessageManager.Instance().PostMessage(new ResultMessage(Constants.UDW_PROGRAMNOTEXIST));
            try
            {
                RunOptions("Language...", o =>
                {
                    // Index 0 is asserted to save zh-CHS; unit index 1 is saved as
                    // <distance>1</distance>.
                    Ui.Find<ComboBox>(o, "LanguageComboBox").SelectedIndex = 0;
                    Ui.Find<ComboBox>(o, "disUnitComboBox").SelectedIndex = 1;
                    Ui.Find<ComboBox>(o, "timUnitComboBox").SelectedIndex = 1;
                });

                Label distance = Ui.Find<Label>(_form.Plan, "disUnitlabel");
                Assert.Equal("185KM", distance.Text);
                // The relaid-out label must still fit inside the plan's client area.
                Assert.True(distance.Bottom <= _form.Plan.ClientSize.Height);
                Assert.Equal("2.00D", Ui.Find<Label>(_form.Plan, "timeUnitlabel").Text);
                Assert.Equal(_conf.ResConf.GetString(Constants.S_Port, "zh-CHS"), _form.Plan.ColumnHeader[1]);
                Assert.Equal(_conf.ResConf.GetString(Constants.UDW_PROGRAMNOTEXIST + Constants.MSG_NAME, "zh-CHS"), _form.Status);
                string saved = File.ReadAllText(_conf.FileName);
                Assert.Contains("<language>zh-CHS</language>", saved);
                Assert.Contains("<distance>1</distance>", saved);
            }
            finally
            {
                // Restores English and the first units, and saves them, so the file and the shared
                // window are as other tests expect.
                _conf.CurrLanguage = Constants.LANGUAGE.en_US;
                _conf.LongIdx = 0;
                _conf.TimeIdx = 0;
                _conf.SaveConfigure();
                System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Theory]
        [InlineData(true)]    // a new user's empty address, then the service stand-in: taken and saved
        [InlineData(false)]   // nothing listens there: refused, the stand-in kept
        public void ServicesAddress_IsTestedAgainstTheService(bool reachable)
        {
            // The service's base URL, without the /client_conf.cfg that Options is expected to add
            // back when it accepts the address. Port 1 on loopback has nothing listening.
            string standIn = TestProgram.StartService().ServicesUrl.Replace("/client_conf.cfg", "");
            const string closed = "http://127.0.0.1:1";
            if (reachable)
                _conf.ServicesUrl = "";
            string old = _conf.ServicesUrl, folder = _conf.LocalPath;
            try
            {
                // the download folder box emptied on the way: the saved folder stays
                List<string> seen = RunOptions("Options...", o =>
                {
                    Ui.Find<TextBox>(o, "serviceTextBox").Text = reachable ? standIn : closed;
                    Ui.Find<TextBox>(o, "downDirTextBox").Text = "";
                });

                // Emptying the download folder box does not change the saved folder in either
                // case.
                Assert.Equal(folder, _conf.LocalPath);
                // An unreachable address is refused and the old one kept; the refusal's warning is
                // among the texts seen, and RunOptions then cancels Options.
                Assert.Equal(reachable ? standIn + "/client_conf.cfg" : old, _conf.ServicesUrl);
                Assert.Equal(!reachable, seen.Any(t => t.Contains(_conf.ResConf.GetString("TIP_ServiceNotExist_n"))));
                if (reachable)
                    Assert.Contains(standIn + "/client_conf.cfg", File.ReadAllText(_conf.FileName));
            }
            finally
            {
                // StartService is called again to restore the service address, which is then
                // saved.
                TestProgram.StartService();
                _conf.SaveConfigure();
            }
        }

        [Fact]
        public void ProxyOptions_AreSaved_TheirTestReportsTheFailure()
        {
            try
            {
                List<string> seen = RunOptions("Proxy...", o =>
                {
                    Ui.Find<CheckBox>(o, "useHttpProxyCheckBox").Checked = true;
                    Ui.Find<TextBox>(o, "_address").Text = "127.0.0.1";
                    Ui.Find<TextBox>(o, "_port").Text = "1";
                    // Test is pressed inside the fill, so the failure dialog it opens is answered
                    // and recorded by the timer, and OK then saves the settings.
                    Ui.Find<Button>(o, "testButton").PerformClick();
                });

                Assert.Contains(seen, t => t.Contains(_conf.ResConf.GetString("TIP_Failure_n")));
                Assert.True(_conf.Proxy.UseHttpProxy);
                Assert.Equal("127.0.0.1", _conf.Proxy.ProxyAddress);
                Assert.Contains("<proxyenable>1</proxyenable>", File.ReadAllText(_conf.FileName));
            }
            finally
            {
                // Turns the proxy off and clears it, so later network use in the shared window is
                // unaffected.
                _conf.UseHttpProxy = false;
                _conf.ProxyAddress = _conf.ProxyPort = "";
                _conf.SaveConfigure();
            }
        }

        [Fact]
        public void About_ShowsTheVersion()
        {
            using (Answer answer = new Answer(DialogResult.OK))
            {
                Menu("About...").PerformClick();
                // The About dialog is expected to show the product name followed by its version
                // and build.
                Assert.Contains(answer.Seen, t => t.Contains(_conf.ProductName + " V1.0 Build("));
            }
        }

        [Fact]
        public void NetworkFailureAtStart_AndAPostedWarning_ReachTheStatusAndTheWarningList()
        {
            MessageManager messages = MessageManager.Instance();
            // A network failure warning is expected on the stack from the window's start-up.
            Assert.Contains(messages.WarnMsgStack.MList, m => m.SystemCode == Constants.NETWORK_FAILUE);

            ResultMessage warning = new ResultMessage(Constants.UDW_PROGRAMNOTEXIST, "a test warning");
            messages.PostMessage(warning);
            Assert.Equal(warning.Name, _form.Status);
            // The second status item shows the warning count.
            ToolStripItem count = _form.Controls.OfType<StatusStrip>().Single().Items[1];
            Assert.Equal(messages.WarnMsgStack.Count.ToString(), count.Text);

            count.PerformClick();
            MessageShowDlg list = MessageShowDlg.Instance();
            Assert.True(list.Visible);
            // Clicking the count opens the message list singleton over the same warning stack
            // instance, not a copy of it.
            Assert.Same(messages.WarnMsgStack, list.MsgList);
            Assert.Contains(warning, list.MsgList.MList);
            list.Hide();
        }
    }
}
