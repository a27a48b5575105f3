using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using SharpMap.Layers;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Gis;
using TeldeNix.VoyageDistance.Utils;
using Xunit;

namespace TeldeNix.Tests
{
    /// <summary>
    /// The rules the program's jobs rest on: the tree rows' upkeep (BaseNode, through the plan
    /// grid's model), the routing-point groups, the map's layers and the great-circle points the
    /// map draws. StartTool's two branches are in LiveUpdateTests (the hand-off).
    /// </summary>
    public class ProgramRulesTests
    {
        // the result row, last, shows no number (int.MinValue)
        private static int[] Seqs(BaseNode parent)
        {
            return parent.Nodes.Select(n => n.Seq).ToArray();
        }

        private const int None = int.MinValue;

        [Fact]
        public void PlanRows_KeepTheirParentAndSeq_AndTellTheirModel()
        {
            TestProgram.Load();
            PlanVoyageModel model = new PlanVoyageModel();
            PlanVoyageModel other = new PlanVoyageModel();
            // the rows the grid asks for: five port rows and the result row
            model.GetChildren(TreePath.Empty).Cast<object>().ToList();
            List<string> seen = new List<string>();
            model.NodesInserted += (s, e) => seen.Add("inserted " + e.Indices[0]);
            model.NodesRemoved += (s, e) => seen.Add("removed " + e.Indices[0]);
            model.NodesChanged += (s, e) => seen.Add("changed " + e.Indices[0]);
            other.NodesInserted += (s, e) => seen.Add("other inserted " + e.Indices[0]);
            BaseNode root = model.Root;
            Assert.Equal(new[] { 1, 2, 3, 4, 5, None }, Seqs(root));
            Assert.IsType<ResultRow>(root.Nodes.Last());

            // Insert row, as the plan control does it
            PortRow row = new PortRow(null);
            root.Nodes.Insert(1, row);
            Assert.Same(root, row.Parent);
            Assert.Same(model, row.Model);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, None }, Seqs(root));
            Assert.Same(row, root.Nodes[0].NextNode);

            row.CheckState = CheckState.Checked;
            root.Nodes.RemoveAt(0);
            Assert.Equal(1, row.Seq);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, None }, Seqs(root));

            // setting the parent moves the row to the end of the other model's rows
            row.Parent = other.Root;
            Assert.Same(other, row.Model);
            Assert.Equal(new[] { 1, 2, 3, 4, None }, Seqs(root));
            Assert.Equal(new[] { 1 }, Seqs(other.Root));
            row.Parent = null;
            Assert.Null(row.Model);
            Assert.Empty(other.Root.Nodes);
            Assert.Equal(new[] { "inserted 1", "changed 1", "removed 0", "removed 0", "other inserted 0" }, seen);
            Assert.True(model.IsModified);
        }

        [Fact]
        public void RoutingPointGroup_IsFoundByTheWholeId()
        {
            RPointArray rpa = new RPointArray();
            rpa.RPoint = new SharpMap.Geometries.CustPoint(0, 0, "RPA", "A");
            rpa.RpGroupMap = new Dictionary<string, string> { { "G1", "XRPB|RPD" }, { "G2", "RPB|RPC" } };
            Assert.Equal("G2;RPA|RPB|RPC", rpa.FindRPGroup("RPB"));
        }

        [Fact]
        public void MapLayers_LabelsWithoutLimitsShowAtEveryZoom_AVoyageWithoutNameLabelsTakesAName()
        {
            object geos;
            Layer labels = (Layer)LabelLayerFactory.Instance().Create("labels", out geos, new LayerConfigure(new VectorLayer("ports"), "Name"));
            Assert.InRange(40.0, labels.MinVisible, labels.MaxVisible);

            SimpleVoyage voyage = new SimpleVoyage();
            voyage.VoyageWithLabel = false;
            Dictionary<string, ILayer> registered = new Dictionary<string, ILayer>();
            voyage.Create(new LayerCollection(), ref registered);
            voyage.SetVoyageName("TC2", 4, 52, "TC2");
        }

        /// <summary>
        /// Angle in degrees between two positions (x longitude, y latitude).
        /// </summary>
        private static double Arc(PointF a, PointF b)
        {
            double r = Math.PI / 180;
            double c = Math.Sin(a.Y * r) * Math.Sin(b.Y * r) + Math.Cos(a.Y * r) * Math.Cos(b.Y * r) * Math.Cos((b.X - a.X) * r);
            return Math.Acos(Math.Max(-1, Math.Min(1, c))) / r;
        }

        [Theory]
        [InlineData(0f, 0f, 90f, 0f, 0f)]           // along the equator
        [InlineData(-74f, 40.7f, -0.1f, 51.5f, 52f)] // New York - London: the arc bends north of both ends
        [InlineData(121.5f, 31.2f, -122.4f, 37.8f, 45f)] // Shanghai - San Francisco, across the date line
        [InlineData(10f, 20f, 10f, 20f, 20f)]       // one position
        public void GreatCirclePoints_RunFromEndToEndAlongTheArc(float x1, float y1, float x2, float y2, float northOf)
        {
            PointF from = new PointF(x1, y1), to = new PointF(x2, y2);
            List<PointF> points = CircleLineUtil.getPoints(from, to);
            Assert.Equal(from, points.First());
            Assert.Equal(to, points.Last());
            double total = Arc(from, to);
            double along = 0;
            for (int i = 1; i < points.Count; i++)
            {
                double step = Arc(points[i - 1], points[i]);
                Assert.InRange(step, 0, 1.0001);
                along += step;
                // each point lies on the arc: no detour from the start through it to the end
                Assert.Equal(total, Arc(from, points[i]) + Arc(points[i], to), 2);
            }
            Assert.Equal(total, along, 2);
            Assert.True(points.Max(p => p.Y) >= northOf, "northmost " + points.Max(p => p.Y));
        }
    }
}
