/*
 * Models an editable voyage line as an ordered list of segments. Each segment ends at a point with
 * an id and, in circle mode, carries the intermediate points computed from the previous segment's
 * end to its own. The first and last segments are the route's fixed ends, so insert, delete, swap
 * and reset only act on interior entries. AssertOperIdx also shields any point whose id resolves
 * through PortConfigure. Every edit raises IsModified, which clears HasSaved until Save runs, and
 * the point-based properties recompute the line on each read before flattening it into
 * "|"-separated text.
 */
using System.Collections.Generic;
using TeldeNix.VoyageDistance.Configure.Port;
using SharpMap.Geometries;
using System.Text;
using System;
using System.Drawing;
using TeldeNix.VoyageDistance.Utils;
using System.Windows.Forms;


namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// Keeps the line being designed in a static field, so every caller reads and replaces the same
    /// instance; it is null until something assigns it.
    /// </summary>
    class DesignVoyageModel
    {
        private static LineData _currLine;

        public static LineData CurrLine
        {
            get { return DesignVoyageModel._currLine; }
            set { DesignVoyageModel._currLine = value; }
        }
    }

    #region LineData
    /// <summary>
    /// 航线数据定义
    /// </summary>
    public class LineData
    {
        private bool _isModified = false;

        /// <summary>
        /// Chooses whether Points returns computed intermediate points or bare end points; the line
        /// is marked modified only when the value actually changes.
        /// </summary>
        public bool IsCircleLine
        {
            get { return _isCircleLine; }
            set
            {
                if (_isCircleLine != value)
                {
                    IsModified = true;
                    _isCircleLine = value;
                }
            }
        }

        private bool _isCircleLine = true;

        private bool _hasSaved = true;//航线是否已经保存过名字

        /// <summary>
        /// 数据是否已经被修改过
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            // Setting true also clears HasSaved; setting false leaves HasSaved alone, so clearing
            // this flag by itself does not mark the line as saved.
            set
            {
                _isModified = value;
                if (value)
                {
                    HasSaved = false;
                }
            }
        }

        /// <summary>
        /// 航线是否已经保存过
        /// </summary>
        public bool HasSaved
        {
            get { return _hasSaved; }
            set { _hasSaved = value; }
        }

        /// <summary>
        /// 地理线段数据定义
        /// </summary>
        private class Segment
        {
            private CustPoint _endPoint;

            public CustPoint EndPoint
            {
                get { return _endPoint; }
                set { _endPoint = value; }
            }

            /// <summary>
            /// Filled by CalLine in circle mode for every segment except the first; stays null
            /// until then.
            /// </summary>
            private List<PointF> _wayPoints;

            public List<PointF> WayPoints
            {
                get { return _wayPoints; }
                set { _wayPoints = value; }
            }
            public Segment()
            { }

            public Segment(string id, double x, double y)
            {

                _endPoint = new CustPoint(x, y, id, id);
            }

            /// <summary>
            /// Copies the given points into the segment's own list, creating it on first use, so
            /// later changes to the caller's list do not reach the segment; a null argument empties
            /// an existing list instead of setting it to null.
            /// </summary>
            public void ResetWayPoints(List<PointF> wayPoints)
            {
                if (wayPoints == null)
                {
                    if (this.WayPoints != null)
                        WayPoints.Clear();
                    return;
                }
                if (this.WayPoints == null)
                    this.WayPoints = new List<PointF>();
                else
                    this.WayPoints.Clear();

                this.WayPoints.AddRange(wayPoints);

            }
        }

        #region 变量与结构

        /// <summary>
        /// 地点列表
        /// </summary>
        private List<Segment> _portSegments = new List<Segment>();

        /// <summary>
        /// Reads any index without checks, so an out-of-range index throws. A write is dropped
        /// silently unless AssertOperIdx accepts the index, so the end segments and configured
        /// ports cannot be replaced through it.
        /// </summary>
        private Segment this[int i]
        {
            get { return _portSegments[i]; }
            set
            {
                if (!AssertOperIdx(i))
                    return;

                _portSegments[i] = value;
            }
        }

        /// <summary>
        /// 航点个数
        /// </summary>
        public int TotalCount
        {
            get
            {
                if (_portSegments != null)
                    return _portSegments.Count;
                return 0;
            }
        }
        /// <summary>
        /// 航点集是否为空
        /// </summary>
        private bool IsEmpty
        {
            get { return TotalCount == 0; }
        }
        /// <summary>
        /// 获取最后一个地理线段
        /// </summary>
        private Segment LastPortPoints
        {
            // Returns null on an empty line; AppendPortPoint relies on that to do nothing.
            get
            {
                if (!IsEmpty)
                    return _portSegments[TotalCount - 1];
                else
                    return null;
            }
        }
        /// <summary>
        /// 获取倒数第二个地理线段
        /// </summary>
        private Segment LastNotOnePortPoints
        {
            get
            {
                // Both get and set need at least two segments. The setter writes the list
                // directly, bypassing the indexer's AssertOperIdx check; the slot AppendPortPoint
                // writes may be index 0 or hold a configured port, and that check rejects both.
                if (TotalCount < 2)
                    return null;
                return _portSegments[TotalCount - 2];
            }
            set
            {
                if (TotalCount < 2)
                    return;
                _portSegments[TotalCount - 2] = value;
            }
        }
        /// <summary>
        /// 所有航点点集
        /// </summary>
        public List<CustPoint> PortPoints
        {
            // Only segments that AssertOperIdx accepts are returned, so both ends and configured
            // ports are left out; segments A, Point0, B with A and B configured give just Point0.
            get
            {
                List<CustPoint> ret = new List<CustPoint>();
                for (int i = 0; i < TotalCount; i++)
                {
                    if (!AssertOperIdx(i))
                        continue;
                    ret.Add(new CustPoint(this[i].EndPoint));
                }
                return ret;
            }
        }

        public List<int> PortPositions
        {
            // Indexes into Points whose coordinates equal, as floats, a port in PortList. Because
            // Points depends on IsCircleLine, the same line gives different positions in each
            // mode.
            get
            {
                List<int> poslist = new List<int>();
                List<PointF> points = Points;
                for (int i = 0; i < points.Count; i++)
                {
                    if (IsPort(points[i]))
                        poslist.Add(i);
                }
                return poslist;
            }
        }

        public string PortPositionSet
        {
            get
            {
                // Every use of PortPositions here rebuilds Points and reruns CalLine; the result
                // looks like "0|12|30".
                if (PortPositions == null || PortPositions.Count == 0)
                    return "";
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < PortPositions.Count; i++)
                {
                    sb.Append(string.Format("{0}", PortPositions[i]));
                    if (i != PortPositions.Count - 1)
                        sb.Append("|");

                }
                return sb.ToString();
            }
        }


        public List<string> PortIds
        {
            get
            {
                List<string> idList = new List<string>();
                // Taken from PortList rather than the segments, so it reflects the ports given to
                // the constructor or ResetPortList, whatever points were edited since.
                for (int i = 0; i < PortList.Count; i++)
                {
                    string id = PortList[i].Id;
                    idList.Add(id);
                }
                return idList;
            }
        }

        public string PortIdSet
        {
            get
            {
                if (PortIds == null || PortIds.Count == 0)
                    return "";
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < PortIds.Count; i++)
                {
                    sb.Append(PortIds[i]);
                    if (i != PortIds.Count - 1)
                        sb.Append("|");
                }
                return sb.ToString();
            }
        }

        public List<string> PortPointIds
        {
            get
            {
                // Gives one entry per segment in line order: a configured port's Name when the id
                // resolves through PortConfigure, otherwise the raw id such as "Point3".
                List<string> idList = new List<string>();
                for (int i = 0; i < TotalCount; i++)
                {
                    string id = this[i].EndPoint.Id;
                    Port port = new Port(id);
                    if (PortConfigure.Instance().GetPortWithId(ref  port))
                        idList.Add(port.Name);
                    else
                        idList.Add(id);
                }
                return idList;
            }
        }
        /// <summary>
        /// 航线上的所有点
        /// </summary>
        public List<PointF> Points
        {
            get
            {
                // CalLine runs first so the intermediate points match the current end points,
                // including after swaps and moves that only change EndPoint.
                CalLine();

                List<PointF> ret = new List<PointF>();
                for (int i = 0; i < TotalCount; i++)
                {
                    if (IsCircleLine)
                    {
                        if (this[i].WayPoints != null)
                        {
                            for (int j = 0; j < this[i].WayPoints.Count; j++)
                            {
                                // Segment 1 keeps every point while each later segment skips its
                                // first one; lists [A,m,B] and [B,n,C] yield A,m,B,n,C.
                                if (i == 1 || j != 0)
                                    ret.Add(new PointF(this[i].WayPoints[j].X, this[i].WayPoints[j].Y));
                            }
                        }
                    }
                    else
                        ret.Add(new PointF((float)this[i].EndPoint.X, (float)this[i].EndPoint.Y));
                }
                return ret;
            }
        }
        public string PointsSet
        {
            get
            {
                if (Points == null || Points.Count == 0)
                    return "";
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < Points.Count; i++)
                {
                    // Each access to Points inside the loop recomputes the whole line; output has
                    // the form "x0,y0|x1,y1".
                    sb.Append(string.Format("{0},{1}", Points[i].X, Points[i].Y));
                    if (i != Points.Count - 1)
                        sb.Append("|");
                }
                return sb.ToString();
            }
        }

        public string PortsSet
        {
            get
            {
                if (PortList == null || PortList.Count == 0)
                    return "";
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < PortList.Count; i++)
                {
                    // Coordinates are narrowed to float before formatting, the same precision
                    // IsPort compares with.
                    sb.Append(string.Format("{0},{1}", (float)PortList[i].X, (float)PortList[i].Y));
                    if (i != PortList.Count - 1)
                        sb.Append("|");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// PointsBetween reads this list as the previous port order, so it must still hold the old
        /// ports while ResetPortList builds the new segments.
        /// </summary>
        public List<Port> PortList = new List<Port>();

        /// <summary>
        /// 点Id序号
        /// </summary>
        private static int _portPointSeq = 0;

        /// <summary>
        /// The counter is static and shared by all instances, and each constructor resets it to 0.
        /// Every read consumes a number, giving Point0, then Point1 and so on.
        /// </summary>
        public string NewPortPointId
        {
            get { return string.Format("Point{0}", _portPointSeq++); }
        }

        #endregion

        #region functions

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="portList">地点列表</param>

        public LineData(List<Port> portList)
        {

            // Resetting the shared counter makes a new line start its ids again at Point0.
            _portPointSeq = 0;

            Init(portList);

            this.PortList.Clear();
            this.PortList.AddRange(portList);

            // Clears the flag after setup so the new line counts as unedited; HasSaved keeps its
            // initial true.
            IsModified = false;
        }

        /// <summary>
        /// Adds one segment per port in list order; the single-port and multi-port branches give
        /// the same result, and a null or empty list leaves the line empty.
        /// </summary>
        private void Init(List<Port> portList)
        {

            if (portList == null || portList.Count == 0)
                return;

            if (portList.Count == 1)
            {
                Port port = portList[0];
                AddPortPoint(new Segment(port.Id, port.X, port.Y));
                return;
            }

            if (portList.Count >= 2)
            {
                for (int i = 0; i < portList.Count; i++)
                {
                    Port port = portList[i];
                    AddPortPoint(new Segment(port.Id, port.X, port.Y));
                }
            }
        }

        /// <summary>
        /// 计算航线
        /// </summary>
        private void CalLine()
        {
            // Only circle mode computes points: segment i gets CircleLineUtil.getPoints from
            // segment i-1's end to its own, so segment 0 never gets any. In straight mode existing
            // WayPoints stay as they were.
            if (IsCircleLine)
            {
                for (int i = 1; i < TotalCount; i++)
                {
                    this[i].ResetWayPoints(CircleLineUtil.getPoints(new PointF((float)this[i - 1].EndPoint.X, (float)this[i - 1].EndPoint.Y),
                    new PointF((float)this[i].EndPoint.X, (float)this[i].EndPoint.Y)));
                }
            }
        }

        /// <summary>
        /// 判断操作的顺序号是否有效,且不是第一或最后一个
        /// </summary>
        /// <param name="idx">下标</param>
        /// <returns>是否有效</returns>
        public bool AssertOperIdx(int idx)
        {
            // Accepts only an interior index, 1 to Count-2, whose end point id does not resolve
            // through PortConfigure; with four segments only 1 and 2 can qualify.
            if (_portSegments == null || _portSegments.Count == 0)
                return false;
            if (idx < 1 || idx >= _portSegments.Count - 1)
                return false;

            Port point = new Port( _portSegments[idx].EndPoint.Id);
            if (PortConfigure.Instance().GetPortWithId(ref point))
                return false;
            return true;
        }

        /// <summary>
        /// Point是否是航点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPort(PointF point)
        {
            // Compares coordinates for exact float equality with no tolerance.
            for (int i = 0; i < PortList.Count; i++)
            {
                Port port = PortList[i];
                if ((float)port.X == point.X && (float)port.Y == point.Y)
                    return true;
            }
            return false;
        }

        public bool IsCorrectPortCount()
        {
            // True when Points holds as many exact port coordinates as PortList has ids. A drawn
            // point placed exactly on a port, or a port missing from Points, makes the counts
            // differ.
            if (PortPositions.Count == PortIds.Count)
                return true;
            return false;
        }

        public void InsertPortPoint(int idx, string id, double x, double y)
        {
            // -1, 0 or an index past the last segment fall back to AppendPortPoint, which puts the
            // point before the final segment. Otherwise the point goes in at idx, so Count-1 also
            // lands just before the last segment, and no AssertOperIdx check applies.
            if (idx == -1 || idx == 0 || idx > _portSegments.Count - 1)
            {
                AppendPortPoint(id, x, y);
                return;
            }

            Segment seg = new Segment(id, x, y);
            _portSegments.Insert(idx, seg);
            IsModified = true;
        }

        public void InsertPortPoint(int idx, double x, double y)
        {
            // The id is taken before the range checks, so a call that inserts nothing still
            // consumes a number.
            string id = NewPortPointId;
            // -1 or 0 puts the point right after the first segment, and idx from Count-1 upward
            // adds nothing and leaves IsModified unchanged. Otherwise the point goes after idx:
            // idx 1 on four segments inserts at index 2.
            if (idx == -1 || idx == 0)
            {
                AddFirstPortPoint(id, x, y);
                return;
            }
            else
                if (idx >= _portSegments.Count - 1)
                    return;

            Segment seg = new Segment(id, x, y);
            _portSegments.Insert(idx + 1, seg);
            IsModified = true;
        }

        /// <summary>
        /// 经纬度或平面直角坐标栓所做的实际工作
        /// </summary>
        /// <param name="x">新增航点的经度或平面直角坐标X值</param>
        /// <param name="y">新增航点的纬度或平面直角坐标Y值</param>
        private void AppendPortPoint(string id, double x, double y)
        {
            // Does nothing on an empty line. The last segment is appended a second time and its
            // old slot is overwritten, so [A, B] becomes [A, B, B], then [A, N, B]; a single [A]
            // becomes [N, A].
            Segment seg = this.LastPortPoints;
            if (seg == null)
                return;
            //换序
            AddPortPoint(seg);
            Segment newSeg = new Segment(id, x, y);
            LastNotOnePortPoints = newSeg;

            IsModified = true;
        }

        private void AddFirstPortPoint(string id, double x, double y)
        {

            // List.Insert at 1 needs at least one segment and throws ArgumentOutOfRangeException
            // on an empty line.
            Segment newSeg = new Segment(id, x, y);
            _portSegments.Insert(1, newSeg);
            IsModified = true;
        }
        /// <summary>
        /// 在航线单链的末端添加一地理线段
        /// </summary>
        /// <param name="x">终点的经度或平面直角坐标X值</param>
        /// <param name="y">终点的纬度或平面直角坐标Y值</param>
        public string AppendPortPoint(double x, double y)
        {
            string id = NewPortPointId;
            AppendPortPoint(id, x, y);
            return id;
        }

        /// <summary>
        /// 添加地理线段
        /// </summary>
        /// <param name="seg">线段</param>
        private void AddPortPoint(Segment seg)
        {
            // Plain append that leaves IsModified alone; Init relies on this, and AppendPortPoint
            // sets the flag itself.
            if (_portSegments == null)
                _portSegments = new List<Segment>();
            _portSegments.Add(seg);
        }

        public int DeletePortPoint(int idx)
        {
            // Ends and configured ports are refused, and the same index comes back either way, so
            // the return value does not show whether anything was removed.
            if (!AssertOperIdx(idx))
                return idx;
            _portSegments.RemoveAt(idx);
            IsModified = true;
            return idx;
        }

        public void DeletePortPoint(string id)
        {
            // Scans interior segments only and acts on the first match; that index still goes
            // through AssertOperIdx, so a configured port is not removed.
            for (int i = 1; i < TotalCount - 1; i++)
            {
                if (this[i].EndPoint.Id == id)
                {
                    DeletePortPoint(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 上移将给定航点的数据
        /// </summary>
        /// <param name="idx">需上移航点的下标</param>
        /// <returns>航点的新下标</returns>
        public int MovePortPointUp(int idx)
        {
            return AxisSwap(idx, -1);
        }

        /// <summary>
        /// 下移将给定航点的数据
        /// </summary>
        /// <param name="idx">需下移航点的下标</param>
        /// <returns>航点的新下标</returns>
        public int MovePortPointDown(int idx)
        {
            return AxisSwap(idx, 1);
        }

        /// <summary>
        /// Returns the new index only when the swap succeeds: MovePortPointUp(3) gives 2, but 1
        /// stays 1 because index 0 fails AssertOperIdx.
        /// </summary>
        private int AxisSwap(int idx, int step)
        {
            int newIdx = idx + step;
            return SwapSegment(idx, newIdx) ? newIdx : idx;
        }

        /// <summary>
        /// 交换两个线段
        /// </summary>
        /// <param name="idx">需交换线段的下标1</param>
        /// <param name="newidx">需交换线段的下标2</param>
        /// <returns>是否成功</returns>
        private bool SwapSegment(int idx, int newidx)
        {
            // Only end points trade places; each segment keeps its WayPoints until the next Points
            // read runs CalLine.
            if (!AssertOperIdx(newidx) || !AssertOperIdx(idx))
                return false;
            //数据交换
            CustPoint endPoint = this[idx].EndPoint;
            this[idx].EndPoint = this[newidx].EndPoint;
            this[newidx].EndPoint = endPoint;
            IsModified = true;
            return true;
        }
        /// <summary>
        /// 复位
        /// </summary>
        public void ResetPortPoint()
        {
            // With fewer than three segments there is no interior point, so it returns without
            // marking the line modified.
            if (this.TotalCount < 3)
                return;

            if (TotalCount >= 3)
            {
                for (int i = 1; i < _portSegments.Count; i++)
                {
                    if (AssertOperIdx(i))
                    {
                        // After RemoveAt the next segment shifts into index i, so i-- makes the
                        // loop check it; the last segment fails AssertOperIdx and stays.
                        _portSegments.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Marked modified even when no point was removed.
            IsModified = true;

        }

        /// <summary>
        /// Follows the plan's ports: they take the given order, and the points drawn between two
        /// ports stay while those two still follow each other; the others go.
        /// </summary>
        public void ResetPortList(List<Port> portList)
        {
            // PointsBetween reads the old PortList and segments, so both are replaced only after
            // the new list is built. Old ports A, B, C on segments A, p1, B, p2, C with new ports
            // A, B, D give A, p1, B, D.
            List<Segment> segments = new List<Segment>();
            for (int i = 0; i < portList.Count; i++)
            {
                if (i > 0)
                    segments.AddRange(PointsBetween(portList[i - 1].Id, portList[i].Id));
                segments.Add(new Segment(portList[i].Id, portList[i].X, portList[i].Y));
            }
            _portSegments = segments;
            PortList.Clear();
            PortList.AddRange(portList);
            IsModified = true;
        }

        /// <summary>
        /// The points drawn between two ports that follow each other on the line, none when they don't.
        /// </summary>
        private List<Segment> PointsBetween(string fromId, string toId)
        {
            List<Segment> points = new List<Segment>();
            // The variable port tracks the next expected PortList entry. Points collected since
            // the last port are returned when that port and the one before it are fromId then
            // toId, and cleared at any other port; with old order A, B the pair B, A returns
            // nothing.
            for (int i = 0, port = 0; i < TotalCount; i++)
            {
                if (port < PortList.Count && this[i].EndPoint.Id == PortList[port].Id)
                {
                    if (port > 0 && PortList[port - 1].Id == fromId && PortList[port].Id == toId)
                        return points;
                    points.Clear();
                    port++;
                }
                else
                    points.Add(this[i]);
            }
            return new List<Segment>();
        }
        public void MovePortPoint(string id, double x, double y)
        {
            // Updates every interior segment with this id, without an AssertOperIdx check, so
            // interior configured ports can move too; the line is marked modified even if no id
            // matched.
            for (int i = 1; i < TotalCount - 1; i++)
            {
                if (id == _portSegments[i].EndPoint.Id)
                {
                    _portSegments[i].EndPoint.X = x;
                    _portSegments[i].EndPoint.Y = y;
                }
            }
            IsModified = true;
        }

        public void Save()
        {
            // Clearing IsModified never touches HasSaved, so the line ends up saved and
            // unmodified.
            this.HasSaved = true;
            IsModified = false;
        }
        #endregion
    }
    #endregion
}
