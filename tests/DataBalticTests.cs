/*
 * Drives the main window end to end with the shipped data. The constructor builds a fresh MainForm
 * and keeps the texts of the dialogs its start shows. Dispose closes the dialogs a test leaves
 * open and clears the login on the shared SystemConfigure. Tests reach controls by name through
 * Ui.Find and tick Baltic routes through the tree's node tags. They read private map voyage sets
 * by reflection. Modal dialogs are driven from a WinForms timer, because the click that opens one
 * does not return until it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TeldeNix.VoyageDistance;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Gis;
using TeldeNix.VoyageDistance.WebService;
using Xunit;

namespace TeldeNix.Tests
{
    /// <summary>
    /// The start with the shipped data (conf, workspace, baltic, system.xml), the Baltic compare
    /// and the port alias finder, through the main window.
    /// </summary>
    public class DataBalticTests : IDisposable
    {
        private readonly MainForm _main;
        /// <summary>
        /// Texts of the dialogs shown while the window started, each answered with OK; the start
        /// test checks that none of them asked to open a workspace.
        /// </summary>
        private readonly List<string> _startDialogs;

        public DataBalticTests()
        {
            TestProgram.Load();
            _main = new MainForm();
            using (Answer a = new Answer(DialogResult.OK))
            {
                _main.Show();
                // The condition never holds, so this waits out the whole 1000 limit, letting the
                // start's dialogs and loading finish before Seen is read.
                Ui.Wait(() => false, 1000);
                _startDialogs = a.Seen;
            }
        }

        public void Dispose()
        {
            // The finder and compare dialogs can stay open after a test; the list is copied first
            // because closing a form changes Application.OpenForms while it is being enumerated.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is AliasFindDlg || f is BalticCompareDlg).ToList())
                form.Close();
            _main.Dispose();
            // PlanCompare sets login on this shared configuration; clearing it keeps a later test
            // from starting logged in.
            SystemConfigure.Instance().IsLogin = false;
        }

        [Fact]
        public void Start_WithShippedData_LoadsPortsAliasesDefaultWorkspaceAndMap()
        {
            Assert.Equal(61, PortConfigure.Instance().GetPort(Port.PORTTYPE.PORT).Length);
            Assert.Equal(47, PortConfigure.Instance().GetPort(Port.PORTTYPE.RP).Length);
            Assert.Equal("NLRTM", PortAliasConfigure.Instance().GetPortIdByName("Europoort"));
            Assert.DoesNotContain(_startDialogs, s => s.Contains("Open Workspace"));
            Assert.Equal(System.IO.Path.Combine(TestProgram.Folder, "workspace"), _main.Workspace.CurrWorkSpacePath);
            Assert.Equal(new[] { "Voyages" }, _main.Workspace.GetCategories());
            string[] layers = _main.Map.MapImage.Map.Layers.Select(l => l.LayerName).ToArray();
            Assert.Subset(new HashSet<string>(layers), new HashSet<string> { "World", "Countries", "Rivers", "PointsLoactionLayer" });
            Assert.True(_main.Map.MapImage.Visible);
            Assert.Equal(61, MapPorts("_portsLocation")());
        }

        [Fact]
        public void PlanCompare_PlannedVoyageAgainstShippedBalticRoute_GivesRatio()
        {
            SystemConfigure conf = TestProgram.StartService();
            WSRequestProxy.Instance().Init();
            // Login is set by hand with a session id, since the service's doAuthorization refuses
            // every login and its reqVoyage only checks that a session id is present.
            conf.IsLogin = true;
            conf.Session_id = "test-session";
            _main.Plan.InsertRow("NLRTM");
            ((PortRow)_main.Plan.Model.GetRow(1)).Id = "USNYC";
            _main.Plan.getDistanceButton_Click();
            decimal distance = _main.Plan.Model.ResDistance;
            Assert.True(distance > 3000);

            // The compare button opens the dialog modally, so it is driven from WithModal's timer.
            // The three texts read are the Baltic distance, the plan's distance and the ratio
            // label.
            string[] seen = WithModal(() => Click(_main.Plan, "compareButton"), delegate(BalticCompareDlg dlg)
            {
                Tick(Ui.Find<BaticTreeViewControl>(dlg, "baticTreeViewDlg"), "TC2 Rotterdam-New York");
                Ui.Find<TextBox>(dlg, "_currdwtBox").Text = "74000";
                Click(dlg, "_compareButton");
            }, "_balDistextBox", "_currDistancetextBox", "label1");
            // The ratio is the plan's distance over the route's 3287.64, doubled; a plan of
            // exactly 3287.64 would show 2.00.
            Assert.Equal(new[] { "3287.64", distance.ToString("F2"), (distance / 3287.64m * 2).ToString("N2") }, seen);
        }

        [Theory]
        [InlineData(null, "3500", "40000", "BALTIC_NULL")]
        [InlineData("TC2 Rotterdam-New York", "3500", "", "BALTIC_NULL")]
        [InlineData("TC2 Rotterdam-New York", "3500", "4O000", "BALTIC_ILLEGAL")]
        public void VoyageTableCompare_MissingOrIllegalValues_AreRefused(string route, string distance, string dwt, string refusal)
        {
            // The compare button is clicked with its tab selected. This dialog does not block the
            // click, so it is looked up once the click returns.
            TabPage voyageTab = (TabPage)_main.Info.Parent;
            ((TabControl)voyageTab.Parent).SelectedTab = voyageTab;
            Click(_main.Info, "compareButton");
            BalticCompareDlg dlg = Application.OpenForms.OfType<BalticCompareDlg>().Single();
            if (route != null)
                Tick(Ui.Find<BaticTreeViewControl>(dlg, "baticTreeViewDlg"), route);
            Ui.Find<TextBox>(dlg, "_currDistancetextBox").Text = distance;
            Ui.Find<TextBox>(dlg, "_currdwtBox").Text = dwt;
            Click(dlg, "_compareButton");
            // Each refusal text comes from the resources under its key. No ticked route or an
            // empty tonnage gives BALTIC_NULL, and a tonnage with a letter O gives BALTIC_ILLEGAL;
            // the ratio label stays empty either way.
            Assert.Equal(SystemConfigure.Instance().ResConf.GetString(refusal), Ui.Find<Label>(dlg, "label2").Text);
            Assert.Equal("", Ui.Find<Label>(dlg, "label1").Text);
        }

        [Fact]
        public void BalticTab_TickedRoute_IsShownOnTheMapAndClearedWhenUnticked()
        {
            Func<int> ports = MapPorts("_balticVoyage");
            BaticTreeViewControl tree = Ui.Find<BaticTreeViewControl>(_main.Baltic, "baticTreeViewControl");
            // a second subscriber beside the main window's
            List<string> shown = new List<string>();
            // The handler records the model's VoyageName, or null, so the last check proves
            // exactly one event on tick and one null event on untick.
            _main.Baltic.BalticShow += m => shown.Add(m == null ? null : m.VoyageName);

            Tick(tree, "TD2 Jebel Ali-Singapore");
            // The map fills in after the tick, so the count is polled for up to 5000 before it is
            // asserted; TD2 has two ports.
            Ui.Wait(() => ports() == 2, 5000);
            Assert.Equal(2, ports());
            Assert.Contains("270,000 mt", Ui.Find<TextBox>(_main.Baltic, "textBox1").Text);

            Node(tree, "TD2 Jebel Ali-Singapore").CheckState = CheckState.Unchecked;
            Ui.Wait(() => ports() == 0, 5000);
            Assert.Equal(0, ports());
            Assert.Equal(new[] { "TD2 Jebel Ali-Singapore", null }, shown);
        }

        [Theory]
        [InlineData("Europoort", new[] { "Rotterdam *", "Europoort", "鹿特丹" }, "NLRTM")]
        [InlineData("Atlantis", new string[0], "")]
        public void AliasFinder_FindsPortByAnyNameAndInsertsItIntoThePlan(string name, string[] names, string inserted)
        {
            _main.Plan.FindAliasPort();
            AliasFindDlg dlg = AliasFindDlg.Instance();
            Ui.Find<ComboBox>(dlg, "portComboBox").Text = name;
            Click(dlg, "findButton");
            Assert.Equal(names, Ui.Find<ListBox>(dlg, "aliasListBox").Items.Cast<string>().ToArray());
            Click(dlg, "insertButton");
            // A name no port has lists nothing, and insert then leaves an empty id in row 0.
            Assert.Equal(inserted, ((PortRow)_main.Plan.Model.GetRow(0)).Id);
        }

        /// <summary>
        /// The number of ports the map's voyage layer set of that name holds.
        /// </summary>
        private Func<int> MapPorts(string field)
        {
            // The voyage set is a private field of MapControl. The delegate returned is bound to
            // GetPortsCount, so each call counts anew, which the polling in the Baltic test relies
            // on.
            BaseVoyage voyage = (BaseVoyage)typeof(MapControl).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_main.Map);
            return voyage.GetPortsCount;
        }

        private static void Click(Control parent, string button)
        {
            Ui.Find<Button>(parent, button).PerformClick();
        }

        private static WorkspaceBaseNode Node(BaticTreeViewControl tree, string name)
        {
            // Single fails the test when no root node, or more than one, has that name.
            return tree.TreeView.Root.Children.Select(n => (WorkspaceBaseNode)n.Tag).Single(n => n.Name == name);
        }

        private static void Tick(BaticTreeViewControl tree, string name)
        {
            Node(tree, name).CheckState = CheckState.Checked;
        }

        /// <summary>
        /// Opens a modal T with open, drives it once it shows and returns the texts of the named
        /// controls, then closes it.
        /// </summary>
        private static string[] WithModal<T>(Action open, Action<T> drive, params string[] read) where T : Form
        {
            string[] texts = null;
            // A WinForms timer ticks on the UI thread even while the modal dialog runs its own
            // message loop. That is the only way to reach the dialog, since open() does not return
            // until it closes.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // Ticks that come before the dialog is modal and visible are skipped. The
                    // timer stops before drive runs, so a slow drive is not entered twice.
                    T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (form == null)
                        return;
                    timer.Stop();
                    drive(form);
                    // Texts are read before DialogResult is set, since setting it closes the modal
                    // form and lets open() return; if no such form ever shows, texts stays null.
                    texts = read.Select(n => form.Controls.Find(n, true).Single().Text).ToArray();
                    form.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                open();
            }
            return texts;
        }
    }
}
