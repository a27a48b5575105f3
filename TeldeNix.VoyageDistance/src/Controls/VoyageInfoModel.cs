/*
 * Holds a voyage as a tree of segments under a root node, with legs at the top level and routes as
 * their children, and serves it to a tree view through GetChildren. Read loads the tree from an
 * XML file and Save writes it back, and both clear IsModified. Refresh does the central work: from
 * the current time and each route's schedule it splits the route points into passed and remaining
 * lists, collects the ports, sets speed and progress, works out the total and remaining distance,
 * then raises VoyageRefresh. The Departure setter and a successful Read both call Refresh. The
 * schedule properties read Root.Nodes directly, so they expect at least one leg.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aga.Controls.Tree;
using System.Xml;
using System.IO;
using System.Drawing;
using TeldeNix.Utilities;
using System.Collections;
using System.Diagnostics;
using SharpMap.Geometries;
using TeldeNix.VoyageDistance.Configure.Systems;



namespace TeldeNix.VoyageDistance.Controls
{
    public class VoyageInfoModel:BaseModel
    {
        /// <summary>
        /// Where the voyage stands relative to the current time, as ShipStatus works it out.
        /// </summary>
        public enum SHIPSTATUS
        {
            NotStart,
            OnLine,
            End
        }

        #region 航次属性


        /// <summary>
        /// Shadows the base Root with a typed view. The getter casts, so a root that is not a
        /// BaseSegment throws InvalidCastException.
        /// </summary>
        public new BaseSegment Root
        {
            set
            {
                base.Root = value;
            }
            get
            {
                return (BaseSegment)base.Root;
            }
        }

        /// <summary>
        /// Departure is the first leg's FromEta. A set with no legs is ignored. Otherwise the set
        /// calls Refresh so the passed and remaining split follows the new time. The getter has no
        /// guard and expects at least one leg.
        /// </summary>
        public DateTime Departure
        {
            set
            {
                if (Root != null && Root.Nodes != null && Root.Nodes.Count > 0)
                {
                    ((BaseSegment)Root.Nodes[0]).FromEta = value;
                    this.Refresh();
                }
            }
            get
            {
                return ((BaseSegment)Root.Nodes[0]).FromEta;
            }
        }

        /// <summary>
        /// Arrival is the last leg's ToEta. Like the Departure getter, it expects at least one leg.
        /// </summary>
        public DateTime Arrival
        {
            get
            {
                return ((BaseSegment)Root.Nodes[Root.Nodes.Count - 1]).ToEta;
            }
        }

        public DateTime CurrentTime
        {
            get
            {
                return DateUtil.CurrtTime();
            }
        }

        /// <summary>
        /// Before Departure gives NotStart, at or after Arrival gives End, and anything in between
        /// gives OnLine. Each call reads Departure, Arrival and the current time again.
        /// </summary>
        public SHIPSTATUS ShipStatus
        {
            get
            {
                if (CurrentTime < Departure)
                    return SHIPSTATUS.NotStart;
                else if (CurrentTime >= Arrival)
                    return SHIPSTATUS.End;
                else
                    return SHIPSTATUS.OnLine;
            }
        }

        #endregion

        #region 变量声明

        private double _speed;
        /// <summary>
        /// Points already travelled. Refresh rebuilds the list.
        /// </summary>
        private List<PointF> _passPoints = new List<PointF>();
        /// <summary>
        /// Points still ahead. After Refresh its first point is the ship position that ShipPosition
        /// reports: the first route's start, the split point, or the final port, depending on
        /// status.
        /// </summary>
        private List<PointF> _reservePoints = new List<PointF>();
        private List<CustPoint> _ports = new List<CustPoint>();
        private double _span = 24;
        private double _progress;
        private string _voyageFilePath = "";
        private string _voyageName = "";
        private string _voyageId = "";
        /// <summary>
        /// Refresh sets both in the segments' length unit, not in kilometres.
        /// </summary>
        private decimal _distanceLeft, _distanceTotal;

        #endregion

        #region 公共属性
        public double Speed
        {
            set
            {
                _speed = value;
            }
            get
            {
                return _speed;
            }
        }

        public List<PointF> PassPoints
        {
            get
            {
                return _passPoints;
            }
        }

        public List<PointF> ReservePoints
        {
            get
            {
                return _reservePoints;
            }
        }

        public List<CustPoint> Ports
        {
            get
            {
                return _ports;
            }
        }

        /// <summary>
        /// The first port Refresh collected, or null before any Refresh has found a leg.
        /// </summary>
        public CustPoint FromCP
        {
            get
            {
                if (Ports != null && Ports.Count > 0)
                    return Ports[0];
                return null;
            }
        }

        public CustPoint ToCP
        {
            get
            {
                if (Ports != null && Ports.Count > 0)
                    return Ports[Ports.Count - 1];
                return null;
            }
        }

        /// <summary>
        /// Formats the first remaining point, and returns an empty string when nothing remains.
        /// </summary>
        public string ShipPosition
        {
            get
            {
                if (ReservePoints.Count > 0)
                    return Coordinate.ParseDecimalPos(ReservePoints[0]);
                return "";
            }
        }

        public double Span
        {
            set
            {
                _span = value;
            }
            get
            {
                return _span;
            }
        }

        /// <summary>
        /// Refresh sets it to the covered share of route length, from 0 to 1.
        /// </summary>
        public double Progress
        {
            set
            {
                _progress = value;
            }
            get
            {
                return _progress;
            }
        }

        public string VoyageFilePath
        {
            set
            {
                _voyageFilePath = value;
            }
            get
            {
                return _voyageFilePath;
            }
        }

        public decimal DistanceLeft
        {
            set
            {
                _distanceLeft = value;
            }
            get
            {
                return _distanceLeft;
            }
        }

        public decimal DistanceTotal
        {
            set
            {
                _distanceTotal = value;
            }
            get
            {
                return _distanceTotal;
            }
        }

        /// <summary>
        /// Time to Arrival in the configured time unit, clamped to the range 0 to TimeTotal. Before
        /// departure it reports the whole voyage, and after arrival it reports 0.
        /// </summary>
        public double TimeLeft
        {
            get
            {
                double left = DateUtil.DateTimeSub(Arrival, CurrentTime, SystemConfigure.Instance().UnitTime);
                if (left > TimeTotal)
                {
                    return TimeTotal;
                }
                else if (left < 0)
                {
                    return 0;
                }
                return left;
            }
        }

        /// <summary>
        /// Departure to Arrival, in the time unit from SystemConfigure.
        /// </summary>
        public double TimeTotal
        {
            get
            {
                return DateUtil.DateTimeSub(Arrival, Departure, SystemConfigure.Instance().UnitTime);
            }
        }

        public string VoyageName
        {
            set
            {
                _voyageName = value;
            }
            get
            {
                return _voyageName;
            }
        }

        public string VoyageId
        {
            set
            {
                _voyageId = value;
            }
            get
            {
                return _voyageId;
            }
        }

        #endregion



        /// <summary>
        /// Starts with an empty RootSegment linked back to this model, so Root is set until a
        /// caller assigns another one.
        /// </summary>
        public VoyageInfoModel()
        {
            Root = new RootSegment();
            Root.Model = this;
        }


        /// <summary>
        /// A null or non-BaseSegment last node means the top level, so the legs are returned.
        /// Children are copied into a list when enumeration begins, so the caller walks that
        /// snapshot rather than the live Nodes collection.
        /// </summary>
        public override System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            BaseSegment parent = treePath.LastNode as BaseSegment;
            List<BaseSegment> list = new List<BaseSegment>();
            if (parent == null)
                parent = Root;
            foreach (BaseSegment s in parent.Nodes)
            {
                list.Add(s);
            }
            foreach (BaseSegment item in list)
            {
                yield return item;
            }
        }

        #region 树型控件相关处理函数
        /// <summary>
        /// Rebuilds the file from scratch. It deletes any existing file, writes an XML document
        /// holding only a voyage root, then lets the root segment write its subtree through
        /// XmlUtil. IsModified is cleared only if every step returns without throwing.
        /// </summary>
        public override void Save(string path)
        {
            FileUtil.DeleteFile(path);
            XmlUtil.WriteXmlOnlyRoot("voyage", path);
            XmlUtil xu = new XmlUtil(path);
            Root.Save(xu);
            IsModified = false;
        }

        /// <summary>
        /// Returns false, with a Trace message, when the file is missing or loading raises
        /// XmlException. Other exceptions, including those from Root.Read, propagate.
        /// _voyageFilePath gets the directory, not the full path, and is set as soon as the XML
        /// loads, even if Root.Read then returns false.
        /// </summary>
        public bool Read(string path)
        {
            if (!File.Exists(path))
            {
                Trace.WriteLine(string.Format("Load voyage from file {0} failure.", path));
                return false;
            }

            XmlUtil xu = new XmlUtil();
            try
            {
                xu.LoadFile(path);
                _voyageFilePath = Path.GetDirectoryName(path);
            }
            catch (XmlException xe)
            {
                Trace.WriteLine(string.Format("Load voyage file {0} failure.\n {1}",
                    path,xe.Message));
                return false;
            }

            bool result = false;
            try
            {
                result = Root.Read(xu);
            }
            catch (Exception ee)
            {
                throw ee;
            }

            // On success the derived lists and distances are rebuilt, the model is marked
            // unmodified, and the voyage takes the file name without its extension.
            if (result)
            {
                Refresh();
                IsModified = false;
                VoyageName = Path.GetFileNameWithoutExtension(path);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Raised, with null event args, at the end of each Refresh that finds at least one leg.
        /// </summary>
        public event EventHandler VoyageRefresh;

        /// <summary>
        /// Empties Ports, PassPoints and ReservePoints, then rebuilds them and works out Speed,
        /// Progress and both distances again. With no legs the lists are only cleared: distances
        /// and progress keep their old values and no event is raised.
        /// </summary>
        public void Refresh()
        {
            Ports.Clear();
            PassPoints.Clear();
            ReservePoints.Clear();

            if (Root.Nodes.Count < 1)
                return;

            // Head and Tail give the speed when the ship has not started or has finished. The cast
            // expects each leg's Tag to hold SegmentData.
            SegmentData Head = (SegmentData)Root.Nodes[0].Tag;
            SegmentData Tail = (SegmentData)Root.Nodes[Root.Nodes.Count - 1].Tag;

            if (this.ShipStatus == SHIPSTATUS.NotStart)
            {
                this.Speed = (double)Head.Speed;
                this.Progress = 0;
            }
            else if (this.ShipStatus == SHIPSTATUS.End)
            {
                // After arrival the final port is the first remaining point, so ShipPosition
                // reports it.
                ReservePoints.Add(new PointF((float)Tail.ToPort.X, (float)Tail.ToPort.Y));
                this.Speed = (double)Tail.Speed;
                this.Progress = 1;
            }

            decimal pass_distance = 0;
            decimal covered_distance = 0;
            // total_distance adds up every route's length from its own points, in kilometres,
            // whatever the status. covered_distance does the same for the part already sailed.
            decimal total_distance = 0;

            foreach (BaseSegment leg in Root.Nodes)
            {
                pass_distance += leg.Distance;
                // The leg with Seq 1 also adds its departure port, so n legs give n+1 ports. Every
                // leg adds its arrival port.
                if (leg.Seq == 1)
                {
                    Ports.Add(new CustPoint(leg.FromPort.X, leg.FromPort.Y, leg.FromPort.Id, leg.FromPort.Name));
                }
                Ports.Add(new CustPoint(leg.ToPort.X, leg.ToPort.Y, leg.ToPort.Id, leg.ToPort.Name));

                foreach (BaseSegment route in leg.Nodes)
                {
                    List<PointF> routePointList = new List<PointF>();
                    List<PointF> tmpPointList = route.PointList;
                    // A route whose PointList is null stops Refresh with an exception, after the
                    // lists were already partly refilled.
                    if (tmpPointList != null)
                        routePointList.AddRange(tmpPointList);
                    else
                        throw new Exception("This route is empty.");
                    // As used here, index 0 holds the route's total length and index i holds the
                    // length from point i-1 to point i, in kilometres.
                    List<double> distanceList = PointUtil.CalcDistance(routePointList);
                    // Index 0 is the whole route length. Before departure or after arrival it
                    // counts in full. Under way it counts in full in the total, and only its
                    // sailed part in the covered distance.
                    decimal thisRouteDistance = (decimal)distanceList[0];
                    total_distance += thisRouteDistance;
                    // Before departure or after arrival, whole routes go to one side. Every route
                    // except the leg's last loses its final point before it is appended, which
                    // relies on route Seq running from 1 to the count within the leg. The
                    // under-way branch below removes no point.
                    if (this.ShipStatus == SHIPSTATUS.NotStart || this.ShipStatus == SHIPSTATUS.End)
                    {
                        if (route.Seq != leg.Nodes.Count)
                            RemoveLastOne(ref routePointList);
                        if (ShipStatus == SHIPSTATUS.NotStart)
                            ReservePoints.AddRange(routePointList);
                        else if (ShipStatus == SHIPSTATUS.End)
                        {
                            PassPoints.AddRange(routePointList);
                            // covered_distance accumulates distance already covered. It feeds
                            // DistanceLeft and Progress.
                            covered_distance += thisRouteDistance;
                        }
                        continue;
                    }
                    else
                    {
                        #region when ShipStatus is OnLine

                        // Under way, each route is placed by its own schedule. A route not yet
                        // begun (now at or before FromEtd) goes wholly to ReservePoints. A
                        // finished route (now after ToEta) goes wholly to PassPoints and counts as
                        // covered. Only a route in progress reaches the split below.
                        if (CurrentTime <= route.FromEtd)
                        {
                            ReservePoints.AddRange(routePointList);
                            continue;
                        }
                        else if (CurrentTime > route.ToEta)
                        {
                            PassPoints.AddRange(routePointList);
                            covered_distance += thisRouteDistance;
                            continue;
                        }

                        // Speed becomes that of the route in progress. If no route is in progress,
                        // Speed keeps its earlier value.
                        this.Speed = (double)route.Speed;

                        // Elapsed time over scheduled time, in hours. For example, 6 h into a 24 h
                        // route gives 0.25, and a 120 km route then gives pass_dis = 30 km.
                        double ratio = DateUtil.DateTimeSub(CurrentTime, route.FromEtd, UnitUtil.UNIT_TIME.HOUR) /
                            DateUtil.DateTimeSub(route.ToEta, route.FromEtd, UnitUtil.UNIT_TIME.HOUR);
                        // A zero scheduled duration would give an infinite ratio. That case is
                        // logged and thrown instead of being used to place the split point.
                        if (double.IsInfinity(ratio))
                        {
                            Trace.WriteLine("The ratio of voyage is infinity!");
                            throw new Exception("The ratio of voyage is infinity!");
                        }
                        // Distance already sailed on this route, assuming even progress over its
                        // scheduled window. It is added to covered_distance directly, not from the
                        // point split.
                        double pass_dis = distanceList[0] * ratio;
                        covered_distance += (decimal)pass_dis;
                        double distance = 0;
                        // Walks the segments, adding up their lengths. Each segment that ends at
                        // or before pass_dis adds its start point to PassPoints. The first segment
                        // that ends beyond pass_dis is split. For segments of 40 and 80 km and
                        // pass_dis 30, the first segment splits at part 0.75. If pass_dis reaches
                        // the full length, no split happens and the route's last point joins
                        // neither list.
                        for (int i = 1; i < routePointList.Count; i++)
                        {
                            PointF p0 = routePointList[i - 1];
                            PointF p1 = routePointList[i];
                            double d = distanceList[i];
                            distance += d;
                            if (distance > pass_dis)
                            {
                                // Sign times absolute difference is the signed difference, so x
                                // and y interpolate in a straight line between p0 and p1. For
                                // example, p0.X 10, p1.X 14 and part 0.75 give 13.
                                int sgnX = Math.Sign(p1.X - p0.X);
                                int sgnY = Math.Sign(p1.Y - p0.Y);
                                double disX = Math.Abs(p1.X - p0.X);
                                double disY = Math.Abs(p1.Y - p0.Y);
                                // The split lies at the covered part of this segment: pass_dis less
                                // the length before the segment, over the segment's length.
                                double part = (pass_dis - (distance - d)) / d;
                                double x = p0.X + sgnX * disX * part;
                                double y = p0.Y + sgnY * disY * part;
                                PointF splitPoint = new PointF((float)x, (float)y);
                                // The split point ends PassPoints and starts ReservePoints. The
                                // segment's end point and all later points follow it.
                                PassPoints.Add(p0);
                                PassPoints.Add(splitPoint);
                                ReservePoints.Add(splitPoint);
                                for (int j = i; j < routePointList.Count; j++)
                                {
                                    ReservePoints.Add(routePointList[j]);
                                }
                                break;
                            }
                            else
                            {
                                PassPoints.Add(p0);
                                continue;
                            }
                        }
                        #endregion
                    }
                }
            }
            // Totals are converted from kilometres into the segments' unit, which the views convert
            // for display. DistanceLeft is the total minus the covered distance.
            _distanceTotal = UnitUtil.Convert(UnitUtil.UNIT_LONG.KM, total_distance, SegmentData.OrgUnitLong);
            // The covered distance goes through the same conversion before the subtraction, so
            // both operands share a unit.
            _distanceLeft = _distanceTotal - UnitUtil.Convert(UnitUtil.UNIT_LONG.KM, covered_distance, SegmentData.OrgUnitLong);
            // This is the fraction of distance covered, e.g. 30 of 120 km gives 0.25. It replaces
            // the 0 or 1 set earlier, unless the legs have no routes yet.
            if (total_distance > 0)
                this.Progress = (double)(covered_distance / total_distance);
            if (VoyageRefresh != null)
                VoyageRefresh(this, null);
        }

        /// <summary>
        /// Drops the final element of the list in place. An empty list is left as it is.
        /// </summary>
        public void RemoveLastOne(ref List<PointF> list)
        {
            if (list.Count > 0)
                list.RemoveAt(list.Count - 1);
        }

        /// <summary>
        /// Appends a leg without calling Refresh, so the derived lists and distances stay as they
        /// were until Refresh runs.
        /// </summary>
        public void AddLegSegment(LegSegment leg)
        {
            Root.Nodes.Add(leg);
        }

        /// <summary>
        /// A leg index out of range is ignored without notice. The route is appended without
        /// calling Refresh.
        /// </summary>
        public void AddRouteSegment(int legIndex, RouteSegment route)
        {
            if (legIndex < 0 || legIndex > Root.Nodes.Count - 1)
                return;
            Root.Nodes[legIndex].Nodes.Add(route);
        }

        /// <summary>
        /// Copies a changed arrival time one step forward. parentSeq is the 1-based leg number, and
        /// seq is the 1-based route number within it, or -1 for the leg itself. A leg's ToEta
        /// becomes the next leg's FromEta, and nothing changes for the last leg. A route's ToEta
        /// becomes the next route's FromEta, or the leg's ToEta for the leg's last route. For
        /// example, (2, 3) on a leg with three routes copies route 3's ToEta to leg 2. Refresh is
        /// not called.
        /// </summary>
        public void OnToEtaChanged(int parentSeq, int seq)
        {
            BaseSegment parent = (BaseSegment)Root.Nodes[parentSeq - 1];
            if (seq == -1)
            {
                if (parent.IsLastNode())
                    return;
                BaseSegment nextLeg = (BaseSegment)Root.Nodes[parentSeq];
                nextLeg.FromEta = parent.ToEta;
                return;
            }
            BaseSegment node = (BaseSegment)parent.Nodes[seq - 1];
            if (node.IsLastNode())
            {
                parent.ToEta = node.ToEta;
                return;
            }
            BaseSegment next = (BaseSegment)parent.Nodes[seq];
            next.FromEta = node.ToEta;
        }
        #endregion

    }
}
