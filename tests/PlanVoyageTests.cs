/*
 * UI tests for the plan voyage grid, run against one real, shown main window. PlanWindow is an
 * xUnit class fixture, so one window, one temporary workspace folder and one logged-in session
 * serve every test in PlanVoyageTests. The test class is built anew for each test, and its
 * constructor resets the shared grid so that no test depends on another's leftovers. Helpers drive
 * controls by name: they click buttons, raise protected On* handlers through Ui.Raise and pump
 * messages so handlers finish. Results are read from the grid model, from map layers (via the
 * providers' private Snapshot), from saved .voy and workspace files, and from direct service calls
 * that are compared with the grid's numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using SharpMap.Data.Providers;
using SharpMap.Forms;
using SharpMap.Geometries;
using SharpMap.Layers;
using TeldeNix.VoyageDistance;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Configure.Workspace;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.VDWebService1;
using TeldeNix.VoyageDistance.WebService;
using Xunit;

namespace TeldeNix.Tests
{
    /// <summary>
    /// One main window for the plan tests, shown, in a workspace of its own with the category
    /// "Asia", and behind the login as a login leaves it: the service joined and a session.
    /// </summary>
    public sealed class PlanWindow : IDisposable
    {
        /// <summary>
        /// Created in the constructor and disposed in Dispose; every test drives this same
        /// instance.
        /// </summary>
        public readonly MainForm Form;
        /// <summary>
        /// The "N" format gives a Guid with no hyphens, so each fixture gets its own folder. It
        /// holds workspace.xml and the .voy files the save tests write and then read back.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "PlanVoyageTests" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The order matters. The service and the workspace are set up before MainForm exists, and
        /// the login flags are set only after the window has shown.
        /// </summary>
        public PlanWindow()
        {
            // The returned configuration is kept so that the login flags can be set on it at the
            // end.
            SystemConfigure conf = TestProgram.StartService();
            Directory.CreateDirectory(Dir);
            // The single "Asia" category is the one the save dialogs pick and that the workspace
            // test looks for after saving.
            File.WriteAllText(Path.Combine(Dir, "workspace.xml"), "<workspace text=\"Plans\"><category text=\"Asia\"/></workspace>");
            WorkspaceConfigure.Instance().reloadConfigure(Path.Combine(Dir, "workspace.xml"));
            // The tool kit is the program's one window: handlers joined by other tests' windows go.
            foreach (string name in new[] { "UpButtonClick", "DownButtonClick", "DelButtonClick", "ClearButtonClick" })
                typeof(DesignVoyageToolKits).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(DesignVoyageKitsForm.CurrToolForm().DesignToolKits, null);
            // The form is built only after the workspace has been reloaded from the temporary
            // file.
            Form = new MainForm();
            Form.Workspace.SetModel();
            // Any dialog raised while the window first shows is answered with OK. Pump then lets
            // the window finish showing before the session is set.
            using (new Answer(DialogResult.OK))
            {
                Form.Show();
                Ui.Pump(1500);
            }
            // These are set on the configuration as a login leaves them, so the tests skip the
            // login dialog.
            conf.IsLogin = true;
            conf.Session_id = "plan-tests";
            // If the proxy cannot start, the fixture throws and no test in the class runs.
            Assert.True(WSRequestProxy.Instance().Init());
        }

        /// <summary>
        /// Undoes the constructor's state: the session is ended, design mode is left and the shared
        /// tool kit is hidden.
        /// </summary>
        public void Dispose()
        {
            SystemConfigure.Instance().IsLogin = false;
            ((CheckBox)Form.Plan.Controls["DesignCheckBox"]).Checked = false;
            // The tool kit comes from CurrToolForm and is shared across windows, so it is only
            // hidden here, not disposed.
            DesignVoyageKitsForm.CurrToolForm().Hide();
            Form.Dispose();
            // Removed recursively, together with every voyage the tests saved.
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// xUnit makes one PlanWindow for this class and a new instance of the class for each test.
    /// Grid state therefore carries over between tests unless the constructor resets it.
    /// </summary>
    public class PlanVoyageTests : IClassFixture<PlanWindow>
    {
        private readonly PlanWindow _w;

        /// <summary>
        /// Resets the grid for each test: plan mode, no open port editor, cleared rows, at least
        /// five port rows, and a common speed of 15 with weather "0".
        /// </summary>
        public PlanVoyageTests(PlanWindow w)
        {
            _w = w;
            ((CheckBox)Plan.Controls["DesignCheckBox"]).Checked = false;
            // Closes an editor left open by an earlier test before the rows are cleared under it.
            Escape();
            Plan.ModeChangeClear();
            // Ids() leaves out the result row. A test that deleted rows down to three gets them
            // back here, two inserts at a time.
            while (Ids().Length < 5)
                Click("insertRowButton");
            // Row(1).SeaDays in the distance test is checked against this speed of 15.
            CommonSpeedAndWeather(15, "0");
        }

        private PlanVoyageControl Plan => _w.Form.Plan;
        private PlanVoyageModel Model => Plan.Model;
        private BaseRow Row(int i) => Model.GetRow(i);
        /// <summary>
        /// The result row is always the model's last root node, after all port rows.
        /// </summary>
        private BaseRow Result => Model.GetRow(Model.Root.Nodes.Count - 1);
        private TreeViewAdv Tree => (TreeViewAdv)Plan.Controls["planVoyageTable"];
        /// <summary>
        /// Single throws if the tree has no port combo column or more than one.
        /// </summary>
        private NodeComboBox Port => Tree.NodeControls.OfType<NodeComboBox>().Single();
        private DesignVoyageToolKits Kit => DesignVoyageKitsForm.CurrToolForm().DesignToolKits;
        private string[] KitList => Kit.PortlistBox.Items.Cast<string>().ToArray();
        /// <summary>
        /// Counts all root nodes but the last, so the result row is never included.
        /// </summary>
        private string[] Ids() => Enumerable.Range(0, Model.Root.Nodes.Count - 1).Select(i => Row(i).Id).ToArray();
        /// <summary>
        /// These are the legs into the second and third ports. Row 0 is the departure and has no
        /// leg of its own, so the service's first leg entry is skipped when compared.
        /// </summary>
        private decimal[] Legs() => new[] { Row(1).Distance, Row(2).Distance };
        private void Select(int row) => Tree.SelectedNode = Tree.Root.Children[row];

        /// <summary>
        /// Fills the save dialog with a name and a category; every other dialog gets the result.
        /// </summary>
        private static Answer SaveAs(DialogResult result, string name, string category)
        {
            // Only NewVoyageDlg is handled here. Returning false leaves any other dialog to the
            // plain result.
            Answer answer = new Answer(result);
            answer.Handle = form =>
            {
                if (!(form is NewVoyageDlg))
                    return false;
                form.Controls.OfType<TextBox>().Single().Text = name;
                // The category must be an item of the combo; "Asia" comes from the fixture's
                // workspace.
                form.Controls.OfType<ComboBox>().Single().SelectedItem = category;
                ((Button)form.Controls["okButton"]).PerformClick();
                // Returning true marks the dialog as handled.
                return true;
            };
            return answer;
        }

        private static string Message(string key)
        {
            string text;
            // Tests match dialog text against the resource text for a key, not against a literal.
            MsgDesResourceProvider.Instance().GetMessageName(key, out text);
            return text;
        }

        /// <summary>
        /// With no owner the button is looked up on the plan control. The tool kit's buttons are
        /// clicked by passing Kit.
        /// </summary>
        private void Click(string button, Control owner = null)
        {
            ((Button)(owner ?? Plan).Controls[button]).PerformClick();
            // Lets the click's handlers and any dialogs they raise run before the test checks the
            // result.
            Ui.Pump();
        }

        private void CommonSpeedAndWeather(decimal speed, string weather)
        {
            ((NumericUpDown)Plan.Controls["speedNumericUpDown"]).Value = speed;
            Plan.Controls["commonWeatherTextBox"].Text = weather;
            // Setting Text alone does not run the box's leave handling, so OnLeave is raised as if
            // focus had left.
            Ui.Raise(Plan.Controls["commonWeatherTextBox"], "OnLeave", EventArgs.Empty);
        }

        /// <summary>
        /// Types into the port cell of the selected row and presses Enter; returns what it offered.
        /// </summary>
        private string[] Type(string text)
        {
            // After an Enter the next row's editor may already be open, so a new edit is begun
            // only when none is.
            if (Port.Editor == null)
                Port.BeginEdit();
            ComboBox editor = (ComboBox)Port.Editor;
            editor.Text = text;
            // The items are read before Enter, so they are the names offered for the typed prefix;
            // "Sh" offers names such as "Shanghai".
            string[] offered = editor.Items.Cast<object>().Select(o => o.ToString()).ToArray();
            // Enter commits the port. As the first test shows, the next Type then fills the
            // following row.
            Ui.Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Ui.Pump();
            return offered;
        }

        private void Escape()
        {
            // Escape is sent only when an editor is open; otherwise only messages are pumped.
            if (Port.Editor != null)
                Ui.Raise(Port.Editor, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Ui.Pump();
        }

        /// <summary>
        /// Fills rows from the top, one name per row. For example, Enter("Shanghai", "Singapore")
        /// sets rows 0 and 1, and the editor is closed afterwards.
        /// </summary>
        private void Enter(params string[] names)
        {
            Escape();
            Select(0);
            foreach (string name in names)
                Type(name);
            Escape();
        }

        /// <summary>
        /// Reads the private Snapshot of the named layer's provider. Single throws if the layer is
        /// missing or duplicated.
        /// </summary>
        private List<Geometry> Shapes(string layer) =>
            (List<Geometry>)typeof(GeometryProvider).GetMethod("Snapshot", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_w.Form.Map.MapImage.Map.Layers.OfType<VectorLayer>().Single(l => l.LayerName == layer).DataSource, null);

        /// <summary>
        /// Only CustPoint geometries carry ids; lines such as the route are skipped.
        /// </summary>
        private string[] ShapeIds(string layer) => Shapes(layer).OfType<CustPoint>().Select(p => p.Id).ToArray();

        /// <summary>
        /// Brings the point to the middle of the map and clicks there.
        /// </summary>
        private void ClickMap(double x, double y)
        {
            MapImage image = _w.Form.Map.MapImage;
            // Centering the map on (x, y) makes the middle of the image that point, so a click at
            // the middle lands on it.
            image.Map.Center = new SharpMap.Geometries.Point(x, y);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, image.ClientSize.Width / 2, image.ClientSize.Height / 2, 0);
            // Down and up are both raised at the same pixel.
            Ui.Raise(image, "OnMouseDown", e);
            Ui.Raise(image, "OnMouseUp", e);
            Ui.Pump();
        }

        [Fact]
        public void PortsAreTypedByNameWithTheCommonSpeedAndWeatherAndTheRowsEdited()
        {
            // The common values are set before any port is typed, so every row takes 12.5 and
            // weather 10.
            CommonSpeedAndWeather(12.5m, "10");
            Select(0);
            string[] offered = Type("Sh");
            Assert.Contains("Shanghai", offered);
            Assert.All(offered, name => Assert.StartsWith("Sh", name));
            Type("Sing");
            Type("Colo");
            Escape();
            Assert.Equal(new[] { "CNSHA", "SGSIN", "LKCMB", "", "" }, Ids());
            // Row 2, Colombo, shows that a row typed later takes the common values.
            Assert.Equal(new[] { 12.5m, 10m }, new[] { Row(2).Speed, Row(2).Weather });
            Assert.Subset(new HashSet<string>(ShapeIds("PlanVoyagePortsLayer")), new HashSet<string> { "CNSHA", "SGSIN", "LKCMB" });

            Select(1);
            // The new row goes in at the selected row 1, before Singapore, which shifts the later
            // ports down.
            Click("insertRowButton");
            Type("Port K");
            Escape();
            Assert.Equal(new[] { "CNSHA", "MYPKG", "SGSIN", "LKCMB", "", "" }, Ids());
            Select(1);
            // The selection follows the moved row, so moveUp needs no new Select to undo the move.
            Click("moveDownButton");
            Assert.Equal(new[] { "CNSHA", "SGSIN", "MYPKG", "LKCMB" }, Ids().Take(4));
            Click("moveUpButton");
            Assert.Equal(new[] { "CNSHA", "MYPKG", "SGSIN", "LKCMB" }, Ids().Take(4));
            Select(1);
            Click("deleteRowButton");
            Assert.Equal(new[] { "CNSHA", "SGSIN", "LKCMB", "", "" }, Ids());
            Assert.DoesNotContain("MYPKG", ShapeIds("PlanVoyagePortsLayer"));
            // No answers the save question, so the rows are cleared without a file.
            using (new Answer(DialogResult.No))
                Click("clearButton");
            Assert.Equal(new[] { "", "", "", "", "" }, Ids());
        }

        [Fact]
        public void AMovedPortIsSavedWithItsOwnLocation()
        {
            Enter("Rotterdam", "Southampton", "New York", "Houston");
            // Southampton moves to row 2 and stays selected, so it is the row deleted next.
            Select(1);
            Click("moveDownButton");
            Click("deleteRowButton");
            Assert.Equal(new[] { "NLRTM", "USNYC", "USHOU" }, Ids().Take(3));
            Click("getDistanceButton");
            using (SaveAs(DialogResult.OK, "Atlantic", "Asia"))
                Click("saveVoyageButton");

            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(_w.Dir, "Atlantic.voy"));
            foreach (XmlElement leg in doc.SelectNodes("//leg"))
            {
                foreach (string end in new[] { "from", "to" })
                {
                    // Each leg's from/to id is looked up in the port configuration, and the saved
                    // location must match it.
                    TeldeNix.VoyageDistance.Configure.Port.Port port = new TeldeNix.VoyageDistance.Configure.Port.Port(leg.GetAttribute(end + "Id"));
                    Assert.True(TeldeNix.VoyageDistance.Configure.Port.PortConfigure.Instance().GetPortWithId(ref port));
                    Assert.Equal(port.Location, leg.GetAttribute(end + "Loc"));
                }
            }
        }

        [Fact]
        public void TheGridHoldsThreeToTenPorts()
        {
            // OK closes the limit messages, and Seen collects their text.
            using (Answer answer = new Answer(DialogResult.OK))
            {
                // Five rows plus six inserts would make 11. The last insert is refused at the
                // maximum of 10 with SF_PVMaxRowCount.
                for (int i = 0; i < 6; i++)
                    Click("insertRowButton");
                Assert.Equal(10, Ids().Length);
                Assert.Contains(answer.Seen, s => s.Contains(string.Format(Message(Constants.SF_PVMaxRowCount), 10)));
                // Enter on the empty last row adds no row there and keeps it selected
                Select(9);
                // Enter with empty text on the last row.
                Type("");
                Escape();
                Assert.Equal(10, Ids().Length);
                Assert.Same(Tree.Root.Children[9], Tree.SelectedNode);
                // From 10 rows, seven deletes reach the minimum of 3. The eighth is refused with
                // SF_PVMinRowCount.
                for (int i = 0; i < 8; i++)
                    Click("deleteRowButton");
                Assert.Equal(3, Ids().Length);
                Assert.Contains(answer.Seen, s => s.Contains(string.Format(Message(Constants.SF_PVMinRowCount), 3)));
            }
        }

        [Fact]
        public void GetDistanceFillsTheLegsTotalsAndSeaDaysAndDrawsTheRoute()
        {
            // Singapore twice: after Get distance the duplicate row is gone, and Colombo moves
            // from row 3 to row 2.
            Enter("Shanghai", "Singapore", "Singapore", "Colombo");
            // These values are set on Colombo's row before Get distance, and Row(2).SeaDays below
            // uses them.
            Row(3).Weather_disp = "20";
            Row(3).Speed_disp = "12";
            Click("getDistanceButton");

            // The repeated port is not asked for; sea days (hours) are distance / speed less weather.
            Assert.Equal(new[] { "CNSHA", "SGSIN", "LKCMB", "", "" }, Ids());
            // The same three ids go to the service directly, so the grid's legs can be compared
            // with the reply.
            VoyageMsgVO reply = (VoyageMsgVO)WSRequestProxy.Instance().InvokeRequestVoyage(new[] { "CNSHA", "SGSIN", "LKCMB" }, "", "", "", "-1");
            Assert.Equal(reply.legList.Skip(1).Select(l => (decimal)l.distance), Legs());
            Assert.Equal(Legs().Sum(), Result.Distance);
            // Worked: Row(1) uses speed 15 with weather 0, so D/15. Row(2) uses speed 12 with
            // weather 20, so D/(0.8*12) = D/9.6.
            Assert.Equal(new[] { Row(1).Distance / 15m, Row(2).Distance / (0.8m * 12m) }, new[] { Row(1).SeaDays, Row(2).SeaDays });
            Assert.NotEmpty(Shapes("PlanVoyageVoyageLayer"));
            // The third row's leg is shown to carry routing points.
            Assert.NotEmpty(Model.Voyage[2].RPoints);
            Assert.Subset(new HashSet<string>(ShapeIds("PlanVoyageRoutePointsLayer")),
                new HashSet<string>(Model.Voyage.SelectMany(l => l.RPoints).Select(a => a.RPoint.Id)));

            // A later departure moves every arrival: each leg leaves from the port before it.
            ((DateTimePicker)Plan.Controls["departureDateTimePicker"]).Value = Model.ComDeparture.AddDays(3);
            for (int i = 1; i < 3; i++)
                Assert.Equal(Row(i - 1).Departure.AddHours((double)Row(i).SeaDays), Row(i).Arrival, TimeSpan.FromSeconds(1));

            Label distance = (Label)Plan.Controls["disUnitlabel"], time = (Label)Plan.Controls["timeUnitlabel"];
            Assert.Equal(Result.Distance.ToString(Constants.DF_DISTANCE) + "NM", distance.Text);
            // Distance item 1 switches to KM and time item 0 to days.
            distance.ContextMenuStrip.Items[1].PerformClick();
            time.ContextMenuStrip.Items[0].PerformClick();
            try
            {
                // Worked: 100 NM shows as 185.2 KM, at 1.852 km per nautical mile.
                Assert.Equal((Result.Distance * 1.852m).ToString(Constants.DF_DISTANCE) + "KM", distance.Text);
                Assert.Equal((Model.ResDays / 24).ToString("N2") + "D", time.Text);
            }
            finally
            {
                // The units are put back to NM and hours, because the next test uses the same
                // window.
                distance.ContextMenuStrip.Items[0].PerformClick();
                time.ContextMenuStrip.Items[1].PerformClick();
            }
        }

        [Fact]
        public void ASpeedThatIsNoneOrNoNumberIsRefusedAndATypedChargeReachesTheTotals()
        {
            Enter("Shanghai", "Singapore", "Colombo");
            Click("getDistanceButton");
            decimal seaDays = Row(1).SeaDays;
            // Both "0" and "" are refused. Speed stays at the common 15 and sea days are
            // unchanged.
            Row(1).Speed_disp = "0";
            Row(1).Speed_disp = "";
            Assert.Equal(new[] { 15m, seaDays }, new[] { Row(1).Speed, Row(1).SeaDays });
            // A charge typed on one port row reaches the result row's total.
            Row(1).PortCharge_disp = "12.50";
            Assert.Equal(12.5m, Result.PortCharge);
        }

        [Fact]
        public void AnotherRoutingPointChosenOnTheMapGivesANewRoute()
        {
            Enter("Shanghai", "Singapore");
            Click("getDistanceButton");
            decimal before = Row(1).Distance;
            // Only a group with more than one point has an alternative to pick.
            RPointArray group = Model.Voyage[1].RPoints.First(g => g.Array.Count > 1);
            // Clicking the current routing point puts its group's alternatives on RPReplaceLayer.
            ClickMap(group.RPoint.X, group.RPoint.Y);
            Assert.Equal(group.Array.Select(p => p.Id), ShapeIds("RPReplaceLayer"));
            CustPoint other = group.Array.First(p => p.Id != group.RPoint.Id);
            // Clicking an alternative picks it, after which the alternatives are removed from the
            // layer.
            ClickMap(other.X, other.Y);

            Assert.Empty(ShapeIds("RPReplaceLayer"));
            Assert.Contains(Model.Voyage[1].Routes, r => r.Toid == other.Id);
            Assert.DoesNotContain(Model.Voyage[1].Routes, r => r.Toid == group.RPoint.Id);
            Assert.NotEqual(before, Row(1).Distance);
            Assert.Contains(other.Id, ShapeIds("PlanVoyageRoutePointsLayer"));
        }

        [Fact]
        public void ThePlannedVoyageIsSavedWithACategoryIntoTheWorkspace()
        {
            Enter("Shanghai", "Singapore", "Colombo");
            using (Answer answer = new Answer(DialogResult.OK))
            {
                // Saving before Get distance is refused with PVW_CANONLYSAVE.
                Click("saveVoyageButton");
                Assert.Contains(answer.Seen, s => s.Contains(Message(Constants.PVW_CANONLYSAVE)));
                // a row put in before a port asks for the distance again
                Click("getDistanceButton");
                Select(1);
                // A row inserted after Get distance makes the plan need a new distance, so the
                // same refusal is expected.
                Click("insertRowButton");
                answer.Seen.Clear();
                Click("saveVoyageButton");
                Assert.Contains(answer.Seen, s => s.Contains(Message(Constants.PVW_CANONLYSAVE)));
            }
            Click("getDistanceButton");
            using (SaveAs(DialogResult.OK, "Asia trip", "Asia"))
                Click("saveVoyageButton");

            // The typed name "Asia trip" gets the ".voy" extension.
            Assert.Equal("Asia trip.voy", Model.VoyageName);
            Assert.False(Model.IsModified);
            Assert.Contains("toId=\"LKCMB\"", File.ReadAllText(Path.Combine(_w.Dir, "Asia trip.voy")));
            // The voyage appears in workspace.xml only once the workspace is saved.
            _w.Form.Workspace.Save();
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(_w.Dir, "workspace.xml"));
            Assert.NotNull(doc.SelectSingleNode("//category[@text='Asia']/voyage[@text='Asia trip.voy']"));
        }

        [Theory]
        [InlineData(DialogResult.Cancel, false)]
        [InlineData(DialogResult.No, true)]
        [InlineData(DialogResult.Yes, true)]
        public void AnUnsavedPlanIsOfferedForSavingBeforeItIsCleared(DialogResult answer, bool cleared)
        {
            Enter("Shanghai", "Singapore");
            Click("getDistanceButton");
            // The answer is part of the name, so the cases that share Dir cannot see each other's
            // files.
            string name = "Kept " + answer;
            // Cancel keeps the plan; No clears it without a file; Yes saves through the dialog and
            // then clears.
            using (Answer save = SaveAs(answer, name, "Asia"))
            {
                Click("clearButton");
                Assert.Contains(save.Seen, s => s.Contains(Message(Constants.SF_PVSaveVoyageOrNot)));
            }
            Assert.Equal(cleared, Ids()[0] == "");
            Assert.Equal(answer == DialogResult.Yes, File.Exists(Path.Combine(_w.Dir, name + ".voy")));
        }

        /// <summary>
        /// Three ports in design mode, and two points drawn on the map between the last two.
        /// </summary>
        private void Design()
        {
            Enter("Shanghai", "Singapore", "Colombo");
            ((CheckBox)Plan.Controls["DesignCheckBox"]).Checked = true;
            Ui.Pump();
            Assert.True(DesignVoyageKitsForm.CurrToolForm().Visible);
            Assert.Equal(new[] { "Shanghai", "Singapore", "Colombo" }, KitList);
            // Each click in design mode adds a point before the last port, so Point0 and Point1
            // land between Singapore and Colombo.
            ClickMap(97, 5);
            ClickMap(87, 5.5);
            Assert.Equal(new[] { "Shanghai", "Singapore", "Point0", "Point1", "Colombo" }, KitList);
            // Sorted, because only the layer's ids are checked, not their order.
            Assert.Equal(new[] { "CNSHA", "LKCMB", "Point0", "Point1", "SGSIN" }, ShapeIds("DesignLayer").OrderBy(s => s));
        }

        [Fact]
        public void ARouteDrawnInDesignModeGetsTheLegsTheServiceMeasures()
        {
            Design();
            Click("getDistanceButton");
            // CurrLine is a static property of a type that is not public here, so it is read
            // through reflection. The same line is then sent to the service.
            LineData line = (LineData)typeof(LineData).Assembly.GetType("TeldeNix.VoyageDistance.Controls.DesignVoyageModel")
                .GetProperty("CurrLine").GetValue(null, null);
            DistanceMsgVO reply = (DistanceMsgVO)WSRequestProxy.Instance().InvokeRequestDesignVoyage(line.PointsSet, line.PortIdSet, line.PortPositionSet);
            Assert.Equal(reply.legList.Skip(1).Select(l => (decimal)l.distance), Legs());
            Assert.True(Row(2).SeaDays > 0);

            // A point moved changes the route, and Get distance asks again; so does the plan mode.
            decimal before = Row(2).Distance;
            // Index 3 is Point1; UpButton swaps it with Point0, which changes the drawn route.
            Kit.PortlistBox.SelectedIndex = 3;
            Click("UpButton", Kit);
            Click("getDistanceButton");
            Assert.NotEqual(before, Row(2).Distance);
            ((CheckBox)Plan.Controls["DesignCheckBox"]).Checked = false;
            Ui.Pump();
            Click("getDistanceButton");
            Assert.NotEmpty(Shapes("PlanVoyageVoyageLayer"));
        }

        [Fact]
        public void DesignModeEnteredBeforeThePortsFollowsThemThroughAClear()
        {
            ((CheckBox)Plan.Controls["DesignCheckBox"]).Checked = true;
            Ui.Pump();
            Enter("Rotterdam", "New York");
            Assert.Equal(new[] { "Rotterdam", "New York" }, KitList);
            ClickMap(-30, 45);
            Assert.Equal(new[] { "Rotterdam", "Point0", "New York" }, KitList);
            Click("getDistanceButton");
            LineData line = (LineData)typeof(LineData).Assembly.GetType("TeldeNix.VoyageDistance.Controls.DesignVoyageModel")
                .GetProperty("CurrLine").GetValue(null, null);
            DistanceMsgVO reply = (DistanceMsgVO)WSRequestProxy.Instance().InvokeRequestDesignVoyage(line.PointsSet, line.PortIdSet, line.PortPositionSet);
            Assert.Equal((decimal)reply.legList[1].distance, Row(1).Distance);

            // a port refused by the tool kit keeps the distance
            Kit.PortlistBox.SelectedIndex = 2;
            Click("DelButton", Kit);
            Assert.Equal((decimal)reply.legList[1].distance, Row(1).Distance);

            using (new Answer(DialogResult.No))
                Click("clearButton");
            // Clear empties the tool kit too, drawn points included.
            Assert.Empty(KitList);
            Enter("Shanghai", "Rotterdam");
            Assert.Equal(new[] { "Shanghai", "Rotterdam" }, KitList);
            Click("getDistanceButton");
            Assert.True(Row(1).Distance > 0);

            // the plan mode shows the plan's ports again
            ((CheckBox)Plan.Controls["DesignCheckBox"]).Checked = false;
            Ui.Pump();
            // Leaving design mode puts the plan's ports back on the ports layer.
            Assert.Subset(new HashSet<string>(ShapeIds("PlanVoyagePortsLayer")), new HashSet<string> { "CNSHA", "NLRTM" });
        }

        [Fact]
        public void TheToolKitMovesAndDeletesTheDrawnPointsButNotThePorts()
        {
            Design();
            Kit.PortlistBox.SelectedIndex = 3;
            Click("UpButton", Kit);
            Assert.Equal(new[] { "Shanghai", "Singapore", "Point1", "Point0", "Colombo" }, KitList);
            // The selection follows the moved point from index 3 to 2.
            Assert.Equal(2, Kit.PortlistBox.SelectedIndex);
            Click("UpButton", Kit);
            Click("DownButton", Kit);
            Assert.Equal(new[] { "Shanghai", "Singapore", "Point0", "Point1", "Colombo" }, KitList);
            // Index 1 is Singapore, a port, so this delete is refused. Index 2 then removes
            // Point0.
            Kit.PortlistBox.SelectedIndex = 1;
            Click("DelButton", Kit);
            Kit.PortlistBox.SelectedIndex = 2;
            Click("DelButton", Kit);
            Assert.Equal(new[] { "Shanghai", "Singapore", "Point1", "Colombo" }, KitList);
            Assert.Equal(new[] { "CNSHA", "LKCMB", "Point1", "SGSIN" }, ShapeIds("DesignLayer").OrderBy(s => s));
            // ClearButton removes only the drawn points, and the three ports stay.
            Click("ClearButton", Kit);
            Assert.Equal(new[] { "Shanghai", "Singapore", "Colombo" }, KitList);
        }
    }
}
