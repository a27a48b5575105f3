/*
 * Tests drive the main window's workspace tree through its public commands, and through non-public
 * members reached by reflection where no public route exists. They then check the tree's rows, the
 * files on disk and the voyage model shown in the info panel. One MainForm is kept in a static
 * field and reused by every test, while each test instance switches it to a fresh temporary
 * folder. Voyage writes voyage XML files, Import and Show bring them into the tree, and Choose
 * answers the dialogs a command opens while its returned Answer is in scope.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aga.Controls.Tree;
using TeldeNix.VoyageDistance;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.WorkSpace;
using Xunit;

namespace TeldeNix.Tests
{
    /// <summary>
    /// The workspace tree, the map and the voyage table as the main window joins them, each test on
    /// a workspace folder of its own.
    /// </summary>
    public class WorkspaceTests
    {
        /// <summary>
        /// Static so the window is built only once; xUnit makes a new instance per test, so only
        /// the fields below are per test.
        /// </summary>
        private static MainForm _form;
        private readonly WorkspaceListView ws;
        private readonly TreeViewAdv tree;
        private readonly string dir;

        public WorkspaceTests()
        {
            TestProgram.Load();
            if (_form == null)
                _form = new MainForm();
            ws = _form.Workspace;
            // Single throws unless the workspace view holds exactly one tree control.
            tree = ws.Controls.OfType<TreeViewAdv>().Single();
            // The "N" format gives the GUID's 32 hex digits without hyphens, so every test gets a
            // folder name of its own.
            dir = Switch(Path.Combine(Path.GetTempPath(), "ws-" + Guid.NewGuid().ToString("N")));
        }

        private string Switch(string folder)
        {
            // The workspace dialog gets the folder and OK; any other prompt, such as one to save
            // the previous workspace, is answered No.
            using (Choose(DialogResult.No, folder))
                Assert.True(ws.SwitchWorkspace());
            return folder;
        }

        /// <summary>
        /// The rows as text: "A.voy;Cat[B.voy,C.voy]".
        /// </summary>
        private static string Rows(TreeNodeAdv parent)
        {
            // Category nodes are never leaves, so an empty one still prints "[]". A nested list
            // has its semicolons turned into commas, so "Cat" holding B and C prints
            // "Cat[B.voy,C.voy]".
            return string.Join(";", parent.Children.Select(n => ((WorkspaceBaseNode)n.Tag).Text
                + (n.IsLeaf ? "" : "[" + Rows(n).Replace(";", ",") + "]")));
        }

        /// <summary>
        /// A negative voyage index selects the category row itself.
        /// </summary>
        private TreeNodeAdv Select(int category, int voyage = -1)
        {
            TreeNodeAdv node = tree.Root.Children[category];
            // Select returns the node the tree reports as selected after the assignment.
            tree.SelectedNode = voyage < 0 ? node : node.Children[voyage];
            return tree.SelectedNode;
        }

        /// <summary>
        /// Writes a voyage of one leg and one route at sea through the points (none when null),
        /// leaving a year from now or at the given time.
        /// </summary>
        private string Voyage(string name, string points = "130,20|120,15|110,10", DateTime? leaves = null)
        {
            DateTime departure = leaves ?? DateTime.Today.AddYears(1);
            // Leg and route share these attributes. The ETD is 24 hours after the ETA and arrival
            // is 124 hours after it, which leaves 100 hours at sea.
            string common = string.Format("fromId=\"P1\" fromName=\"EAST\" fromLoc=\"20d0m0sN,130d0m0sE\" fromEta=\"{0:yyyy-MM-dd HH:mm}\" fromEtd=\"{1:yyyy-MM-dd HH:mm}\" portDays=\"24.00\" toId=\"P2\" toName=\"WEST\" toLoc=\"10d0m0sN,110d0m0sE\" toEta=\"{2:yyyy-MM-dd HH:mm}\" distance=\"1300.00\" speed=\"13.00\" weather=\"0.00\" seaDays=\"100.00\" totalDistance=\"1300.00\"",
                departure, departure.AddHours(24), departure.AddHours(124));
            string file = Path.Combine(dir, name);
            // With points null the leg has no route element, so only the leg's own figures remain.
            File.WriteAllText(file, "<voyage><leg seq=\"1\" " + common + ">"
                + (points == null ? "" : "<route seq=\"1\" " + common + " points=\"" + points + "\" />") + "</leg></voyage>");
            return file;
        }

        /// <summary>
        /// Imports a file into the first category and returns its node.
        /// </summary>
        private WorkspaceBaseNode Import(string file)
        {
            // Import always makes a new category, and the dialog answer names "New(1)Category".
            // This only matches an empty tree, and Single then requires exactly one voyage in the
            // first category.
            ws.NewCategory();
            using (Choose(DialogResult.OK, file, "New(1)Category"))
                ws.Import();
            return (WorkspaceBaseNode)tree.Root.Children[0].Children.Single().Tag;
        }

        /// <summary>
        /// Imports a file and shows it with its check box.
        /// </summary>
        private WorkspaceBaseNode Show(string file)
        {
            WorkspaceBaseNode node = Import(file);
            // Checking the box shows the voyage, which fills _form.Info.Model.
            node.CheckState = CheckState.Checked;
            return node;
        }

        [Fact]
        public void NewCategoriesAndVoyageShowInTheTree()
        {
            ws.NewCategory();
            ws.NewCategory();
            Select(1);
            ws.NewVoyage();
            // The voyage lands in the selected second category, while the first stays empty.
            Assert.Equal("New(1)Category[];New(2)Category[New(1)Voyage.voy]", Rows(tree.Root));
            Assert.True(File.Exists(Path.Combine(dir, "New(1)Voyage.voy")));

            // a file of that name outside the workspace, answered No: replaced
            File.WriteAllText(Path.Combine(dir, "Trip.voy"), "<voyage />");
            using (Choose(DialogResult.No))
                Assert.True(ws.CreateVoyage("Trip", "New(2)Category"));
            Assert.Equal("New(1)Category[];New(2)Category[New(1)Voyage.voy,Trip.voy]", Rows(tree.Root));
            // The new voyage file is empty, so the earlier "<voyage />" content is gone.
            Assert.Equal("", File.ReadAllText(Path.Combine(dir, "Trip.voy")));
        }

        [Theory]
        [InlineData("New(1)Category")]
        [InlineData("St John's")]
        public void SwitchingAwayPromptsToSaveAndReopeningKeepsTheTree(string category)
        {
            Show(Voyage("A.voy"));
            ((WorkspaceBaseNode)tree.Root.Children[0].Tag).Name = category;
            // Yes answers the save prompt, and "other" is the folder switched to.
            using (Choose(DialogResult.Yes, Path.Combine(dir, "other")))
                ws.SwitchWorkspace();
            // The new workspace has no rows, and the voyage shown before is dropped from the info
            // panel.
            Assert.Equal("", Rows(tree.Root));
            Assert.Null(_form.Info.Model);
            Switch(dir);
            Assert.Equal(category + "[A.voy]", Rows(tree.Root));
            // Reopening the saved workspace leaves it unmodified.
            Assert.False(ws.IsModified());
        }

        [Fact]
        public void RenameMovesTheFileAndRenamesTheShownVoyage()
        {
            Show(Voyage("A.voy"));
            Select(0, 0);
            ws.Rename();
            // Rename opens an in-place TextBox inside the tree. The name is typed without ".voy",
            // and the extension is kept.
            tree.Controls.OfType<TextBox>().Single().Text = "Trip";
            // EndEdit is non-public, so it is invoked by reflection; the argument true has the
            // edit applied.
            typeof(TreeViewAdv).GetMethod("EndEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { true });
            Assert.Equal("New(1)Category[Trip.voy]", Rows(tree.Root));
            Assert.True(File.Exists(Path.Combine(dir, "Trip.voy")) && !File.Exists(Path.Combine(dir, "A.voy")));
            Assert.Equal("Trip", ((VoyageInfoModel)_form.Info.Model).VoyageName);
        }

        [Fact]
        public void DuplicateCopiesTheVoyageBesideIt()
        {
            ws.NewCategory();
            Select(0);
            ws.NewVoyage();
            Select(0, 0);
            ws.Duplicate();
            // The copy gets the "Dup(1)" prefix and sits right after the original.
            Assert.Equal("New(1)Category[New(1)Voyage.voy,Dup(1)New(1)Voyage.voy]", Rows(tree.Root));
            Assert.True(File.Exists(Path.Combine(dir, "Dup(1)New(1)Voyage.voy")));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DeleteOrRemoveTakesAShownVoyageOffTheMap(bool delete)
        {
            Show(Voyage("A.voy"));
            Assert.NotNull(_form.Info.Model);
            Select(0, 0);
            // OK answers the confirmation; the row goes in both cases.
            using (Choose(DialogResult.OK))
            {
                if (delete)
                    ws.Delete();
                else
                    ws.RemoveOut(false);
            }
            Assert.Equal("New(1)Category[]", Rows(tree.Root));
            // Only Delete removes the file; removing just takes it out of the tree.
            Assert.Equal(!delete, File.Exists(Path.Combine(dir, "A.voy")));
            Assert.Null(_form.Info.Model);
        }

        [Fact]
        public void ImportCopiesAFileFromOutsideIntoTheCategory()
        {
            ws.NewCategory();
            ws.NewCategory();
            // The "-out" folder sits beside the workspace, so the file is outside it and must be
            // copied in.
            string outside = Path.Combine(Directory.CreateDirectory(dir + "-out").FullName, "Trip.voy");
            File.WriteAllText(outside, "<voyage />");
            using (Choose(DialogResult.OK, outside, "New(2)Category"))
                ws.Import();
            Assert.Equal("New(1)Category[];New(2)Category[Trip.voy]", Rows(tree.Root));
            Assert.Equal("<voyage />", File.ReadAllText(Path.Combine(dir, "Trip.voy")));
        }

        [Fact]
        public void DragAndDropMovesAVoyageIntoAnotherCategory()
        {
            ws.NewCategory();
            ws.NewCategory();
            Select(0);
            ws.NewVoyage();
            TreeNodeAdv voyage = Select(0, 0);
            // No real drag takes place, so the drop target, inside the second category, is written
            // into the tree's private field.
            typeof(TreeViewAdv).GetField("_dropPosition", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(tree, new DropPosition(tree.Root.Children[1], NodePosition.Inside));
            // The handler gets a DataObject carrying the node array, with Move both allowed and
            // requested.
            typeof(WorkspaceListView).GetMethod("_tree_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ws,
                new object[] { tree, new DragEventArgs(new DataObject(new TreeNodeAdv[] { voyage }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
            Assert.Equal("New(1)Category[];New(2)Category[New(1)Voyage.voy]", Rows(tree.Root));
        }

        [Fact]
        public void AShownVoyageFillsTheTableAndItsShipOpensTheVoyageDialog()
        {
            WorkspaceBaseNode node = Show(Voyage("A.voy"));
            VoyageInfoModel model = (VoyageInfoModel)_form.Info.Model;
            Assert.Equal(node.Id, model.VoyageId);
            // the route's 1,304.6 NM, its leg saying 1,300
            Assert.InRange(model.DistanceTotal, 1300m, 1310m);
            // Voyage ids are expected to start with "CV".
            Assert.StartsWith("CV", node.Id);
            // The table holds a single top-level row for the single leg.
            Assert.Single(_form.Info.Controls.Find("voyageInfoTable", true).Cast<TreeViewAdv>().Single().Root.Children);
            SharpMap.Forms.MapImage image = _form.Map.MapImage;
            // WorldToImage turns longitude 130, latitude 20, the route's first point, into pixels,
            // and the test expects the ship to be hit there.
            System.Drawing.PointF ship = (System.Drawing.PointF)typeof(SharpMap.Map).GetMethod("WorldToImage", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(image.Map, new object[] { 130.0, 20.0 });
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, (int)ship.X, (int)ship.Y, 0);
            // Mouse down, then mouse up, in that order, makes the click.
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(SharpMap.Forms.MapImage).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(image, new object[] { click });
            VoyageInfoDlg dlg = Application.OpenForms.OfType<VoyageInfoDlg>().Single();
            Assert.Same(model, dlg.Model);
            // Unchecking drops the model and closes the voyage dialog.
            node.CheckState = CheckState.Unchecked;
            Assert.Null(_form.Info.Model);
            Assert.Empty(Application.OpenForms.OfType<VoyageInfoDlg>());

            // the voyage as a Baltic route by its name, again after the map is cleared
            _form.Map.BalticVoyageAdd(ref model);
            _form.Map.Clear();
            // After Clear, a second add again yields the leg's two ports.
            _form.Map.BalticVoyageAdd(ref model);
            object baltic = typeof(TeldeNix.VoyageDistance.Gis.MapControl).GetField("_balticVoyage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form.Map);
            Assert.Equal(2, ((TeldeNix.VoyageDistance.Gis.BaseVoyage)baltic).GetPortsCount());
            // The form is shared, so the Baltic route is cleared before the next test.
            _form.Map.BalticVoyageClear();
        }

        [Fact]
        public void AShipUnderWayIsDrawnWhereItsCoveredDistanceEnds()
        {
            // 75 of the route's 100 hours at sea: three quarters of two equal segments along 10N
            Show(Voyage("A.voy", "110,10|120,10|130,10", DateTime.Now.AddHours(-99)));
            VoyageInfoModel model = (VoyageInfoModel)_form.Info.Model;
            Assert.InRange(model.Progress, 0.74, 0.76);
            // At 10N longitude runs linearly from 110 to 130, so 0.75 of 20 degrees puts the ship
            // at 125.
            Assert.InRange(model.ReservePoints[0].X, 124.8f, 125.2f);
        }

        [Theory]
        [InlineData("130,20|120,15|110,10")]
        [InlineData(null)]
        public void ANewDepartureMovesTheEtasAndIsSaved(string points)
        {
            string file = Voyage("A.voy", points);
            WorkspaceBaseNode node = Import(file);
            // OK answers any dialog that showing the voyage opens.
            using (Choose(DialogResult.OK))
                node.CheckState = CheckState.Checked;
            // The new ETA is 1 Feb 2031 06:00. Adding the 124 hours from ETA to arrival gives 5
            // days 4 hours, which is 6 Feb 10:00, with or without a route element.
            _form.Info.Controls.Find("startFromEtaDateTimePicker", true).Cast<DateTimePicker>().Single().Value = new DateTime(2031, 2, 1, 6, 0, 0);
            // Yes answers the prompt to save.
            using (Choose(DialogResult.Yes))
                _form.Info.Save();
            // A fresh model reads the file back, so the new arrival must have been written to
            // disk.
            VoyageInfoModel saved = new VoyageInfoModel();
            Assert.True(saved.Read(file));
            Assert.Equal(new DateTime(2031, 2, 6, 10, 0, 0), saved.Arrival);
        }

        [Fact]
        public void ARoutesSpeedOrPortDaysThatIsNoNumberKeepsTheOldValue()
        {
            Show(Voyage("A.voy"));
            BaseSegment route = (BaseSegment)((VoyageInfoModel)_form.Info.Model).Root.Nodes[0].Nodes[0];
            // Empty strings are not numbers, so the setters keep the 13 and 24 read from the file.
            route.Speed_disp = "";
            route.PortDays_disp = "";
            Assert.Equal(new[] { 13m, 24m }, new[] { route.Speed, route.PortDays });
        }

        [Fact]
        public void AVoyageFileThatWontReadIsRefusedWithItsMessage()
        {
            string file = Path.Combine(dir, "Bad.voy");
            File.WriteAllText(file, "not a voyage");
            WorkspaceBaseNode node = Import(file);
            string expected;
            // The expected text comes from the same resource provider under the voyage file error
            // code.
            MsgDesResourceProvider.Instance().GetMessageDescription(Constants.MFW_VOYAGEFILEERROR, out expected);
            // The Answer collects the text of the dialogs it sees in Seen.
            using (Answer d = Choose(DialogResult.OK))
            {
                node.CheckState = CheckState.Checked;
                Assert.Contains(d.Seen, s => s.Contains(expected));
            }
            // A file that fails to read leaves nothing shown.
            Assert.Null(_form.Info.Model);
        }

        /// <summary>
        /// Answers the workspace and import dialogs with the given folder or file (and category)
        /// and OK, any other dialog with the given result.
        /// </summary>
        private static Answer Choose(DialogResult answer, string path = null, string category = "")
        {
            // The Answer applies the given result to any dialog Handle declines.
            Answer choose = new Answer(answer);
            // Handle returns true when it has filled in the workspace or import dialog itself, and
            // false for any other form.
            choose.Handle = form =>
            {
                OpenVoyageFileDlg import = form as OpenVoyageFileDlg;
                if (form is OpenWrokspaceDlg)
                    ((OpenWrokspaceDlg)form).Default = path;
                else if (import != null)
                {
                    import.Controls.OfType<BrowseControl>().Single().FilePath = path;
                    import.Category = category;
                }
                else
                    return false;
                // The dialogs Handle fills in are always closed with OK, whatever answer was
                // given.
                form.DialogResult = DialogResult.OK;
                return true;
            };
            return choose;
        }
    }
}
