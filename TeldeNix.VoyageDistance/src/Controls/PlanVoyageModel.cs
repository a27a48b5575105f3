/*
 * Backs a voyage-planning grid as a tree model: the root holds port rows followed by one result
 * row that carries the totals. Refresh compacts the port rows and builds PortIdList. CalcDistance
 * sends that list, with any route-point lock data, to a web service, and Convert turns the reply
 * into the shared _voyage of legs and routes while writing leg distances back onto the rows.
 * HasGetDistance records whether _voyage matches the rows: CalcDistance does nothing while it is
 * true, and changing it from true to false zeroes row distances and tells listeners the route is
 * gone. Change handlers recompute arrivals and result sums, ChangeRPoint rewrites one leg's lock
 * string before recalculating, and Save writes the rows and _voyage out as segment data.
 */
using Aga.Controls.Tree;
using TeldeNix.Utilities;
using TeldeNix.Utilities.WebService;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.VDWebService1;
using TeldeNix.VoyageDistance.WebService;
using SharpMap.Geometries;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// Row index 0 is the start port and the last node is always the result row. The change
    /// handlers and the move methods take a 1-based seq, so seq - 1 is the index of the row that
    /// changed.
    /// </summary>
    public class PlanVoyageModel : BaseModel
    {
        /// <summary>
        /// Taken once from the shared SystemConfigure instance, so plan mode and display units
        /// follow whatever else writes to that instance.
        /// </summary>
        private SystemConfigure _sysConf = SystemConfigure.Instance();
        private String _voyageName = "";
        private UnitUtil.UNIT_SPEED _unitComSpeed = UnitUtil.UNIT_SPEED.KNOT;
        /// <summary>
        /// Default common speed, in the unit held by _unitComSpeed. The ComSpeed setter keeps it
        /// positive.
        /// </summary>
        private decimal _comSpeed = 15.00m;
        
        private decimal _comWeather = 0.0m;
        private DateTime _comDeparture = DateTime.Now;
        /// <summary>
        /// True while _voyage and the row distances come from the latest service reply for the
        /// current rows.
        /// </summary>
        private Boolean _hasGetDistance;
        private Boolean _autoCalc;
        private string _majorRP;
        private decimal _resDistance;
        private decimal _resDays;
        private Voyage _voyage;

        /// <summary>
        /// Clear trims the grid back to _rowCountInit port rows plus the result row.
        /// </summary>
        private int _rowCountInit = Constants.PLANVOYAGE_INIPORTCOUNT;
        private int _rowCountMax = Constants.PLANVOYAGE_MAXPORTCOUNT;
        private int _rowCountMin = Constants.PLANVOYAGE_MINPORTCOUNT;

        /// <summary>
        /// Index of the leg whose route point ChangeRPoint replaced, or -1 for none. It is sent to
        /// the service as a string with the next request.
        /// </summary>
        private int _idxOfMRPoint = -1;
        private string _rPointId = "";
        private string _oldRPointId = "";
        /// <summary>
        /// Filled through the out parameter of Leg.ContainRPoint in ChangeRPoint. CalcDistance
        /// sends it with one request and then empties it.
        /// </summary>
        private string _rPointArray = "";
        /// <summary>
        /// Holds one entry per kept port row in grid order. Refresh fills it with plain ids, and
        /// ModifyNewLock can replace an entry with "pid|SeqPoints|locks".
        /// </summary>
        private List<string> _portIdList = new List<string>();
        public List<Port> _portList = new List<Port>();
        /// <summary>
        /// ChangeRPoint sets this to "case3" before rebuilding locks. While it has that value,
        /// IsRelateWithOldRP reports no lock as related to the old point.
        /// </summary>
        private string _caseOfRPointLock = "";

        //設計或標準模式
        public Boolean IsDesignMode
        {
            // Writes the mode into the shared configuration first, so listeners reached through
            // OnChangeMode already see the new mode on the getter.
            set
            {
                if (value)
                {
                    _sysConf.PlanVoyageMode = PLANVOYAGEMODE.MANUAL;
                }
                else
                {
                    _sysConf.PlanVoyageMode = PLANVOYAGEMODE.NORMAL;
                }
            this.OnChangeMode(value);
            }
            get { return _sysConf.PlanVoyageMode == PLANVOYAGEMODE.MANUAL; }
        }

        //設置是否有路線
        public Boolean HasGetDistance
        {
            set
            {
                // Only a change from true to false clears the route. A repeated false, or any
                // true, just stores the flag.
                if (_hasGetDistance && !value)
                {
                    this.OnPlanNewVoyage();
                }
                _hasGetDistance = value;
            }
            get
            {
                return _hasGetDistance;
            }
        }

        //自動重算
        public Boolean AutoCalc
        {
            set
            {
                // Once AutoCalc is true it stays true, because the setter stores only a change to
                // true.
                if (_autoCalc != value)
                {
                    if (value)
                    {
                        _autoCalc = value;
                    }
                }
            }
            get
            {
                return _autoCalc;
            }
        }

        public String VoyageName
        {
            set
            {
                if (_voyageName != value)
                {
                    _voyageName = value;
                    OnChangeVoyageName(value);
                }
            }
            get 
            { 
                // An empty name comes back as is. Any other name gets VOYAGEFILE_APPEND added
                // unless it already ends with it. The setter passes the raw value to
                // ChangeVoyageName.
                if(_voyageName == "")
                {
                    return _voyageName;
                }

                if (!_voyageName.EndsWith(Constants.VOYAGEFILE_APPEND))
                {
                    return _voyageName + Constants.VOYAGEFILE_APPEND;
                }
                return _voyageName;
            }
        }

        public string MajorRP
        {
            get
            {
                return _majorRP;
            }
            set
            {
                if (_majorRP != value)
                {
                    _majorRP = value;
                    // Marks the plan as unsaved. Refresh copies this value into RPointId for the
                    // next request.
                    IsModified = true;
                }
            }
        }

        #region 设置上面的速度、天气状况和离港时间
        
        public decimal ComSpeed
        {
            get
            {
                return _comSpeed;
            }
            set
            {
                // Zero or negative speeds are ignored and the previous value is kept.
                if (value <= 0)
                {
                    return;
                }
                _comSpeed = value;
               
            }
        }

        public decimal ComWeather
        {
            get
            {
                return _comWeather;
            }
            set
            {
                _comWeather = value;
                
            }
        }

        public DateTime ComDeparture
        {
            get
            {
                return _comDeparture;
            }
            set
            {
                if (_comDeparture != value)
                {
                    _comDeparture = value;
                    // The start row takes the new departure as its arrival only when it holds a
                    // port. An empty start row is left alone.
                    BaseRow r = this.GetRow(0);
                    if (!r.IsEmpty)
                    {
                        r.Arrival = _comDeparture;
                    }
                }
            }
        }
        #endregion

        #region 底部显示计算后的航行距离和航行时间
        public decimal ResDistance
        {
            set
            {
                _resDistance = value;
            }
            get
            {
                return _resDistance;
            }
        }

        public string ResDistance_disp
        {
            get
            {
                // Distances are kept in PortData.OrgUnitLong and converted to the configured
                // length unit only for display.
                return UnitUtil.Convert(PortData.OrgUnitLong, this._resDistance, SystemConfigure.Instance().UnitLong).ToString(Constants.DF_DISTANCE);
            }
        }

        public decimal ResDays
        {
            set
            {
                _resDays = value;
            }
            get
            {
                return _resDays;
            }
        }

        public string ResDays_disp
        {
            get
            {
                // Days are kept in PortData.OrgUnitTime and shown in the configured time unit with
                // two decimals.
                return UnitUtil.Convert(PortData.OrgUnitTime, this._resDays, SystemConfigure.Instance().UnitTime).ToString("N2");
            }
        }
        #endregion

        public int RowCountInit
        {
            get
            {
                return _rowCountInit;
            }
            set
            {
                _rowCountInit = value;
            }
        }

        public int RowCountMax
        {
            get
            {
                return _rowCountMax;
            }
            set
            {
                _rowCountMax = value;

            }
        }

        public int RowCountMin
        {
            get { return _rowCountMin; }
            set
            {
                _rowCountMin = value;
            }
        }

        /// <summary>
        /// Hides the base Root so callers get a BaseRow without casting. The getter casts, so it
        /// expects a BaseRow root.
        /// </summary>
        new public BaseRow Root
        {
            get
            {
                return (BaseRow)base.Root;
            }
            set
            {
                base.Root = value;
            }
        }
        
        public PlanVoyageModel() : base()
        {
            this.Root = new RootRow();
            // Gives the root a back-reference to this model.
            this.Root.Model = this;
        }

        public override IEnumerable GetChildren(TreePath treePath)
        {
            BaseRow r = treePath.LastNode as BaseRow;
            if (r == null)
            {
                r = (BaseRow)base.Root;
            }

            // Ignores the parent's current rows and always yields five new PortRows followed by
            // one ResultRow. This is what places the result row last.
            List<BaseRow> list = new List<BaseRow>();
            //预设新行
            for (int i = 1; i < 6; i++)
            {
                list.Add(new PortRow(r));
            }
            list.Add(new ResultRow(r));

            foreach (BaseRow tr in list)
            {
                yield return tr;
            }
        }

        /// <summary>
        /// Writes the rows together with the _voyage built by the last successful Convert or
        /// DesignConvert. Leg i of _voyage is read for row i.
        /// </summary>
        public override void Save(String path)
        {
            this.SavePlanVoyageToInfo(path, _voyage);
            IsModified = false;
        }

        internal BaseRow StartPort
        {
            get
            {
                // Returns null when the start row is empty, so callers can tell there is no voyage
                // start.
                BaseRow r = this.GetRow(0);
                if (r.IsEmpty)
                {
                    return null;
                }
                return r;
            }
        }

        internal BaseRow CalcResult
        {
            get
            {
                // The last node is the result row that holds the totals.
                return this.GetRow(this.Root.Nodes.Count - 1);
            }
        }
        #region 上下的选择
        public void MoveUp(int seq)
        {
            // seq is 1-based, so the first row cannot move up. An empty row at seq - 1 is not
            // moved.
            if (seq == 1)
            {
                return;
            }
            if(CheckEmpty(seq - 1)){
                return;
            }
            // For example, seq 3 swaps the contents of node 2 with node 1. The row objects stay in
            // place; only their data is exchanged.
            PortRow p = (PortRow)Root.Nodes[seq - 1];
            PortRow newp = (PortRow)Root.Nodes[seq - 2];
            SwapPortRow(ref p, ref newp);
            // The order of ports changed, so the old route is dropped. Changing HasGetDistance to
            // false zeroes distances through OnPlanNewVoyage.
            HasGetDistance = false;
            IsModified = true;
        }

        public void MoveDown(int seq)
        {
            // Moving down swaps node seq with node seq - 1. For example, seq 2 exchanges node 2
            // and node 1, and seq at or beyond the node count does nothing.
            if (Root.Nodes.Count <= seq)
            {
                return;
            }
            PortRow p = (PortRow)Root.Nodes[seq];
            PortRow newp = (PortRow)Root.Nodes[seq - 1];
            SwapPortRow(ref p, ref newp);
            HasGetDistance = false;
            IsModified = true;
        }

        /// <summary>
        /// Exchanges the data of two rows rather than their nodes, so each row keeps its Seq.
        /// Speed, port days, weather, port charge and the port itself are swapped one field at a
        /// time through the rows' Data.
        /// </summary>
        private void SwapPortRow(ref PortRow p1, ref PortRow p2)
        {
            decimal t = p2.Speed;
            p2.Data.Speed = p1.Speed;
            p1.Data.Speed = t;

            t = p2.PortDays;
            p2.Data.PortDays = p1.PortDays;
            p1.Data.PortDays = t;

            t = p2.Weather;
            p2.Data.Weather = p1.Weather;
            p1.Data.Weather = t;

            t = p2.PortCharge;
            p2.Data.PortCharge = p1.PortCharge;
            p1.Data.PortCharge = t;

            // Whichever row ends up as Seq 1 is the voyage start, so its arrival and departure are
            // reset to the common departure.
            PortRow start = null;
            if (p1.Seq == 1)
            {
                start = p1;
            }
            if (p2.Seq == 1)
            {
                start = p2;
            }
            if (start != null)
            {
                start.Data.Arrival = this.ComDeparture;
                start.Data.Departure = this.ComDeparture;
            }
    
            //交换港口：代码、名称、坐标、位置、国家和时区
            Port port = p2.Port_disp;
            p2.Data.Port_disp = p1.Port_disp;
            p1.Data.Port_disp = port;

            // Leg values no longer hold after a swap. An empty row gets decimal.MinValue for sea
            // days and distance, and a filled row gets 0 until the distance is recalculated.
            if (p1.IsEmpty)
            {
                p1.Data.SeaDays = p1.Data.Distance = decimal.MinValue;
            }
            else
            {
                p1.Data.SeaDays = p1.Data.Distance = 0;
            }

            if (p2.IsEmpty)
            {
                p2.Data.SeaDays = p2.Data.Distance = decimal.MinValue;
            }
            else
            {
                p2.Data.SeaDays = p2.Data.Distance = 0;
            }
        }

        private void Swap(ref decimal d1, ref decimal d2)
        {
            decimal t = d2;
            d2 = d1;
            d1 = t;
        }
        #endregion

        /// <summary>
        /// Raising ClearVoyage first also sets HasGetDistance to false. Every row's port is then
        /// cleared, including the result row's.
        /// </summary>
        public void Clear()
        {
            OnClearVoyage();
            for (int i = 0; i < this.Root.Nodes.Count; i++)
            {
                this.GetRow(i).Port_disp = null;
                // While more than _rowCountInit + 1 nodes remain, the node at i is removed and i
                // is stepped back, so extra nodes are dropped from the front. For example, with
                // _rowCountInit 5 and 8 nodes, nodes are removed from index 0 until 6 remain.
                if (Root.Nodes.Count > _rowCountInit + 1)
                {
                    Root.Nodes.RemoveAt(i);
                    i--;
                }
            }
            // Recomputes the totals over the now empty rows and pushes them to listeners.
            // OnResultChange sets IsModified, which is why IsModified is reset last.
            this.GetResult();
            this.OnResultChange();
            this.VoyageName = "";
            this.HasGetDistance = false;
            IsModified = false;
        }


        //只是为了满足底层请求
        public Boolean IsPortExist(String p)
        {
            //现在已经去掉信息窗口显示的功能，所以认为都存在
            return true;
        }

        /// <summary>
        /// Returns the port configuration's lookup result for p's id. The port is passed by ref
        /// into that lookup.
        /// </summary>
        public Boolean IsPortExist(ref Port p)
        {
            return PortConfigure.Instance().GetPortWithId(ref p);
        }

        /// <summary>
        /// Turns a route reply into a new _voyage with one Leg per returned leg, and writes each
        /// leg's distance onto its row.
        /// </summary>
        private Boolean Convert(VoyageMsgVO msgVO)
        {
            
            int succ = msgVO.succ;
            Boolean succSpecified = msgVO.succSpecified;
            String msg = msgVO.msg;
            string msg_code = msgVO.msg_code;
            // A reply with succ 0 returns false and leaves the previous _voyage in place.
            if (succ == 0)
            {
                return false;
            }

            _voyage = new Voyage();
            LegVO[] legList = msgVO.legList;
            for (int idx = 0; idx < legList.Length; idx++)
            {
                LegVO r = legList[idx];
                string id = r.point_cd; 
                BaseRow row = this.GetRow(idx);
                // Leg idx must match row idx, which holds when the request came from PortIdList as
                // built by Refresh. A mismatch or empty row throws, and CalcDistance does not
                // catch it.
                if (row.IsEmpty || row.Id != id)
                {
                    throw new Exception(
                        String.Format("Port {0}: {1} not correspond with {2}", idx + 1, row.Id, id));
                }
               
                Leg leg = new Leg();
                row.Distance = (decimal)r.distance;
                leg.Distance = (decimal)r.distance;
                // The leg's point is a new CustPoint built from the row's port coordinates, id and
                // name.
                leg.Point = new CustPoint(row.Port_disp.X, row.Port_disp.Y, row.Port_disp.Id, row.Port_disp.Name);
                leg.SeqPoints = r.rp_idStr;
                leg.NewLockRPoint = r.lck_rp_idStr;
                String[] rp_groupList = r.rp_groupList;
                // Fills leg.RPoints from entries such as "R1=A;P1|P2.B;P3". Each route is then
                // stored as its own Route rather than merged into one point set.
                ParseRpGroupList(ref leg, rp_groupList);
                //路段不用串接
                foreach (RouteVO v in r.routeList)
                {
                    Route route = new Route();
                    route.Distance = (decimal)v.distance;
                    route.Fromid = v.from_cd;
                    route.Toid = v.to_cd;
                    route.Points = v.pointset;
                    leg.Routes.Add(route);
                }
                _voyage.Add(leg);
            }
            return true;
        }

        private void ParseRpGroupList(ref Leg leg, string[] rp_groupList)
        {
            // A null leg or a null or empty group list leaves leg.RPoints unchanged.
            if ((leg == null) || (rp_groupList == null || rp_groupList.Length < 1))
            {
                return;
            }
            string rpgroup = "";
            for (int t = 0; t < rp_groupList.Length; t++)
            {
                rpgroup = rp_groupList[t];
                // An entry needs a non-empty id before the first '='. For example, "=P1" and "P1"
                // are both skipped.
                if (!String.IsNullOrEmpty(rpgroup) && rpgroup.IndexOf('=') >= 1)
                {
                    CustPoint rp;
                    List<CustPoint> rpg;
                    Dictionary<string, string> rpgMap;
                    ParseRpGroup(rpgroup, out rp, out rpg, out rpgMap);

                    // A group whose id is unknown to the port configuration is dropped together
                    // with its points.
                    if (rp != null)
                    {
                        RPointArray ra = new RPointArray();
                        ra.RPoint = rp;
                        ra.Array = rpg;
                        ra.RpGroupMap = rpgMap;
                        leg.RPoints.Add(ra);
                    }
                }
            }
        }

        /// <summary>
        /// Parses "id=a|b|c" into the route point and a list that starts with that point, followed
        /// by each listed point the configuration knows. For example, "R1=P1|P2" gives [R1, P1,
        /// P2]. Text without '=' yields only the route point and an empty list.
        /// </summary>
        private void ParseRpGroup(String rpgroup, out CustPoint rp, out List<CustPoint> rpg)
        {
            String[] rpgsplit = rpgroup.Split('=');
            rp = null;
            rpg = new List<CustPoint>();
            if (rpgsplit.Length > 0)
            {
                rp = CreatePointById(rpgsplit[0]);
            }
            if (rpgsplit.Length == 1)
            {
                return;
            }
            String[] rpgpointsplit = rpgsplit[1].Split('|');
            rpg.Add(rp);
            CustPoint p;
            for (int i = 0; i < rpgpointsplit.Length; i++)
            {
                p = CreatePointById(rpgpointsplit[i]);
                if (p != null)
                {
                    rpg.Add(p);
                }
            }
        }

        /// <summary>
        /// Parses "id=k1;a|b.k2;c". Items are split on '.', and each item's key comes before ';'
        /// and its point ids after it, separated by '|'. For example, "R1=A;P1|P2.B;P3" gives the
        /// list [R1, P1, P2, P3] and the map {A: "P1|P2", B: "P3"}.
        /// </summary>
        private void ParseRpGroup(String rpgroup, out CustPoint rp, out List<CustPoint> rpg, out Dictionary<string, string> rpgMap)
        {
            string[] rpgsplit = rpgroup.Split('=');
            rp = null;
            rpg = new List<CustPoint>();
            rpgMap = new Dictionary<string, string>();

            if (rpgsplit.Length > 0)
            {
                rp = CreatePointById(rpgsplit[0]);
            }
            if (rpgsplit.Length == 1)
            {
                return;
            }
            string[] rpgrplist = rpgsplit[1].Split('.');
            if (rpgrplist.Length < 1)
            {
                return;
            }

            // The route point heads the list even when it is null. ParseRpGroupList then drops the
            // whole group.
            rpg.Add(rp);

            string identity;
            string rplist;
            string item;
            string[] rpgpointsplit;
            for (int i = 0; i < rpgrplist.Length; i++)
            {
                item = rpgrplist[i];
                // Items without ';' are skipped. Points are taken from every item, but a repeated
                // key keeps only the first item's raw list in the map.
                rpgpointsplit = item.Split(';');
                if (rpgpointsplit.Length >= 2)
                {
                    identity = rpgpointsplit[0];
                    rplist = rpgpointsplit[1];
                    string[] rps = rplist.Split('|');
                    if (rps.Length >= 1)
                    {
                        for (int t = 0; t < rps.Length; t++)
                        {
                            CustPoint p = CreatePointById(rps[t]);
                            if (p != null)
                            {
                                rpg.Add(p);
                            }
                        }
                        //处理同一个着点一个路段中的代理站问题
                        if (!rpgMap.ContainsKey(identity))
                        {
                            rpgMap.Add(identity, rplist);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an id the port configuration does not know. Callers skip such points.
        /// </summary>
        private CustPoint CreatePointById(String id)
        {
            PortConfigure pm = PortConfigure.Instance();
            Port p = new Port(id);
            if (pm.GetPortWithId(ref p))
            {
                return new CustPoint(p);
            }
            return null;
        }

        /// <summary>
        /// Prepares a request: it resets the changed-point index, copies MajorRP into RPointId and
        /// rebuilds PortIdList. It also compacts the port rows so that filled rows are contiguous
        /// from the top.
        /// </summary>
        internal void Refresh()
        {
            //初始化
            IdxOfMRPoint = -1;
            this.RPointId = this._majorRP;
            PortIdList.Clear();
            BaseRow r;
            int toRow = Root.Nodes.Count;
            int j = 0;
            // Empty rows and rows that repeat the row just above are removed, and a new empty
            // PortRow is inserted before the result row, so the node count stays the same. toRow
            // limits the loop to the original node count, so trailing empty rows are not revisited
            // without end. For example, [A, empty, B, empty, empty, result] becomes [A, B, empty,
            // empty, empty, result] with PortIdList [A, B].
            for (int i = 0; i < Root.Nodes.Count - 1 && toRow > 0; toRow--, i++)
            {
                BaseRow preRow = null;
                if (i > 0)
                {
                    preRow = this.GetRow(i - 1);
                }
                r = (BaseRow)Root.Nodes[i];
                // Because removal shifts later nodes up, preRow is always the last row kept. A run
                // such as A, A, A therefore collapses to a single A.
                if (r.IsEmpty || (preRow != null && preRow.Id == r.Id))
                {
                    this.Root.Nodes.Remove(r);
                    i--;
                    this.Root.Nodes.Insert(this.Root.Nodes.Count - 1, new PortRow(null));
                }
                else
                {
                    j++;
                    PortIdList.Add(r.Id);
                }
            }
        }

        //清除可用的途径的列表
        public void RefreshPortList()
        {
            // Rebuilds PortList from the filled port rows in order, skipping a row whose id equals
            // the raw row just above it. The rows are not compacted here.
            this.PortList.Clear();
            int colCount = 0;
            BaseRow r;
            for (int i = 0; i < Root.Nodes.Count - 1; i++)
            {
                BaseRow preRow = null;
                if (i > 0)
                {
                    preRow = this.GetRow(i - 1);
                }
                r = (BaseRow)Root.Nodes[i];

                if (!r.IsEmpty)
                {
                    if (i == 0)
                    {
                        colCount++;
                        PortList.Add(r.Port_disp);
                    }
                    else if (i > 0 && preRow != null && preRow.Id != r.Id)
                    {
                        colCount++;
                        PortList.Add(r.Port_disp);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the first leg of _voyage whose route points allow replacing oldId with newId.
        /// This needs a previous successful calculation, and a PortIdList from Refresh with an
        /// entry for that leg.
        /// </summary>
        public void ChangeRPoint(String oldId, String newId)
        {
            if (oldId == newId)
            {
                return;
            }
            Leg leg;
            for (int i = 0; i < _voyage.Count; i++)
            {
                leg = _voyage[i];
                if (leg.ContainRPoint(oldId, newId, out _rPointArray))
                {
                    IdxOfMRPoint = i;
                    this.RPointId = newId;
                    // The lock key is newId joined by '=' to the group text before its first ';'.
                    // For example, a _rPointArray of "A;P1|P2" with newId N gives "N=A".
                    string sekey = String.Format("{0}={1}", newId, _rPointArray.Remove(_rPointArray.IndexOf(';')));
                    _caseOfRPointLock = "case3";
                    OldRPointId = oldId;
                    ModifyNewLock(i, sekey, oldId);
                    break;
                }
            }
            // A match sets RPointId to newId, so the route is invalidated and requested again with
            // the new lock. Otherwise the index goes back to -1.
            if (RPointId == newId)
            {
                this.HasGetDistance = false;
                CalcDistance();
            }
            else
            {
                IdxOfMRPoint = -1;
            }
        }

        /// <summary>
        /// Rewrites PortIdList[i] as "pid|SeqPoints|locks" so the next request carries the replaced
        /// route point for leg i. With no existing lock, the lock part is just sekey.
        /// </summary>
        private void ModifyNewLock(int i, string sekey, string oldId)
        {
            Leg leg = _voyage[i];
            string pid = leg.Point.Id;
            string newlock = leg.NewLockRPoint;
            string SeqPoints = leg.SeqPoints;
            if (String.IsNullOrEmpty(newlock))
            {
                PortIdList[i] = String.Format("{0}|{1}|{2}", pid, SeqPoints, sekey);
            }
            else
            {
                string[] locks = ParseLock(newlock);

                // t is oldId's position among the leg's route points. If it is not found, the
                // entry is left unchanged.
                int t = leg.IndexofRPoint(oldId);
                if (t == -1)
                {
                    return;
                }

                int j;
                int k = 0;
               
                StringBuilder sbuilder = new StringBuilder();
                bool b2 = false;
                bool rpRout = false;
                // Each existing lock is placed by the position j of its route point id. A lock
                // before t is copied, and an id that gives -1 counts as before t. The lock at t
                // becomes sekey. At the first lock past t, sekey is written and that lock follows
                // it unless it is related or names the same point. After sekey is placed, later
                // locks at or past t are not copied.
                for (k = 0; k < locks.Length; k++)
                {
                    string slock = ParseRoutePointId(locks[k]);
                    rpRout = IsRelateWithOldRP(oldId, locks[k]);
                    j = leg.IndexofRPoint(slock);

                    // For example, with route points [R0, R1, R2], oldId R1 (t = 1), locks
                    // "R0=X.R2=Y" and sekey "N=A", the result is "R0=X.N=A.R2=Y".
                    if (j < t && !rpRout)
                    {
                        sbuilder.Append(locks[k]);
                    }
                    else if (j == t)
                    {
                        if (!b2)
                        {
                            sbuilder.Append(sekey);
                            b2 = true;
                        }
                    }
                    else
                    {
                        if (!b2)
                        {
                            sbuilder.Append(sekey);
                            if (!rpRout && slock != ParseRoutePointId(sekey))
                            {
                                sbuilder.Append(".");
                                sbuilder.Append(locks[k]);
                            }
                            
                            b2 = true;
                        }
                    }
                    
                    //加点
                    if (j != leg.RPoints.Count - 1)
                    {
                        // A dot follows every lock except the one for the leg's last route point.
                        // Leading and trailing dots are trimmed when the entry is written.
                        sbuilder.Append(".");
                    }
                }
                // If no lock reached position t or beyond, the new lock is added at the end.
                if (!b2)
                {
                    sbuilder.Append(sekey);
                }
                PortIdList[i] = String.Format("{0}|{1}|{2}", pid, SeqPoints, sbuilder.ToString().Trim('.'));
            }
        }

        /// <summary>
        /// Reports whether oldid appears as a part of the lock text split on '=' and ','. For
        /// example, "R1=A,B" relates to R1, A and B.
        /// </summary>
        private Boolean IsRelateWithOldRP(String oldid, String lok)
        {
            if (_caseOfRPointLock == "case3")
            {
                return false;
            }
            if (String.IsNullOrEmpty(lok))
            {
                return false;
            }
            string[] spl = lok.Split('=', ',');
            foreach (String str in spl)
            {
                if (str == oldid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Variant of the lock rewrite for an entry of the form "pid|locks". An entry with no '|'
        /// gets "|sekey" appended.
        /// </summary>
        private void ModifyRPLock(int i, String sekey, string oldId)
        {
            String rpdata = this.PortIdList[i];
            int indexOfS = rpdata.IndexOf("|");
            if (indexOfS == -1)
            {
                this.PortIdList[i] = String.Format("{0}|{1}", rpdata, sekey);
            }
            else
            {
                String oldlock = rpdata.Substring(indexOfS + 1);
                string[] locks = ParseLock(oldlock);

                Leg leg = _voyage[i];
                int t = leg.IndexofRPoint(oldId);
                if (t == -1)
                {
                    return;
                }

                int j;
                
                StringBuilder sbuilder = new StringBuilder();
                bool b2 = false;
                // Locks before t are copied and the lock at t becomes sekey. At the first lock
                // past t, "sekey." is inserted before it, and every later lock is copied. The
                // separator rule is the same as in ModifyNewLock, but nothing is trimmed here.
                for(int k = 0; k < locks.Length; k++)
                {
                    j = leg.IndexofRPoint(ParseRoutePointId(locks[k]));
                    if (j < t)
                    {
                        sbuilder.Append(locks[k]);
                    }
                    else if (j == t)
                    {
                        sbuilder.Append(sekey);
                    }
                    else
                    {
                        if (!b2)
                        {
                            sbuilder.Append(sekey);
                            sbuilder.Append(".");
                            b2 = true;
                        }
                        
                        sbuilder.Append(locks[k]);
                    }

                    //加点
                    if (j != leg.RPoints.Count - 1)
                    {
                        sbuilder.Append(".");
                    }
                }
                // Keeps the text before the first '|' as the prefix and replaces everything after
                // it with the rebuilt locks.
                this.PortIdList[i] = String.Format("{0}|{1}", rpdata.Remove(rpdata.IndexOf('|')), sbuilder.ToString());
            }
        }

        /// <summary>
        /// Returns null for null or empty text; otherwise returns the locks split on '.'.
        /// </summary>
        private String[] ParseLock(String oldlock)
        {
            if (String.IsNullOrEmpty(oldlock))
            {
                return null;
            }
            return oldlock.Split('.');
        }

        /// <summary>
        /// Returns the route point id before the first '=', for example "R2" from "R2=Y", or ""
        /// when there is no '='.
        /// </summary>
        private String ParseRoutePointId(String slock)
        {
            int indexOfE = slock.IndexOf('=');
            if (indexOfE == -1)
            {
                return "";
            }
            return slock.Remove(indexOfE);
        }

        //计算距离
        public void CalcDistance()
        {
            // Needs at least two ports in PortIdList, so Refresh must run first. It does nothing
            // while the current route is still valid.
            if (this.PortIdList.Count < 2 || this.HasGetDistance)
            {
                return;
            }

            WebServiceManager wmanager = WebServiceManager.Instance();
            Voyage v = new Voyage();
            WSRequestProxy proxy = WSRequestProxy.Instance();

            // Sends the port list together with the route-point change state left by ChangeRPoint:
            // the new and old point ids, the group text and the leg index.
            VoyageMsgVO msgVO = (VoyageMsgVO)proxy.InvokeRequestVoyage(
                    this.PortIdList.ToArray(), this.RPointId, OldRPointId, RPointArray, IdxOfMRPoint.ToString());
            // The group text is sent with one request only.
            RPointArray = "";
            if (msgVO != null)
            {
                // The flag is set before conversion so that a failed conversion, which resets it
                // to false, goes through OnPlanNewVoyage and zeroes the distances.
                this.HasGetDistance = true;
                if (!this.Convert(msgVO))
                {
                    ResultMessage rm = new ResultMessage(
                            Constants.PVW_RESPONSEEXCEPTION,
                            String.Format("Code: {0} Msg: {1}", msgVO.succ, msgVO.msg));
                    MessageManager mm = MessageManager.Instance();
                    mm.PostMessage(rm);
                    this.HasGetDistance = false;
                }
                else
                {
                    // Copies each leg distance onto the row with the same index when the ids
                    // match, then recomputes totals and hands the new voyage to listeners.
                    for (int i = 0; i < this.Voyage.Count; i++)
                    {
                        string id = this.Voyage[i].Point.Id;
                        Leg leg = this.Voyage[i];
                        BaseRow row = GetRow(i);
                        if(id == row.Id)
                        {
                            row.Distance = leg.Distance;
                        }
                    }
                    this.GetResult();
                    this.OnNewPlanVoyage(_voyage);
                }
                
            }
            else
            {
                this.HasGetDistance = false;
            }
        }


        //计算设计的距离，不画路线
        public void CalDesignDistance()
        {
            // Uses the same gate as CalcDistance, but takes its input from the current design line
            // rather than from PortIdList.
            if (this.PortIdList.Count < 2 || this.HasGetDistance)
            {
                return;
            }

            Voyage v = new Voyage();
            // A design line with the wrong number of ports sends no request and marks the route as
            // not calculated.
            if (!DesignVoyageModel.CurrLine.IsCorrectPortCount())
            {
                this.HasGetDistance = false;
                return;
             }

            String pointsSet = DesignVoyageModel.CurrLine.PointsSet;
            String portIdSet = DesignVoyageModel.CurrLine.PortIdSet;
            String portPositionSet = DesignVoyageModel.CurrLine.PortPositionSet;

            WSRequestProxy proxy = WSRequestProxy.Instance();

            DistanceMsgVO msgVO = (DistanceMsgVO)proxy.InvokeRequestDesignVoyage(
                    pointsSet, portIdSet, portPositionSet);

            if (msgVO != null)
            {
                this.HasGetDistance = true;
                if (!this.DesignConvert(msgVO))
                {
                    ResultMessage rm = new ResultMessage(
                            Constants.PVW_RESPONSEEXCEPTION,
                            String.Format("Code: {0} Msg: {1}", msgVO.succ, msgVO.msg));
                    MessageManager mm = MessageManager.Instance();
                    mm.PostMessage(rm);
                    this.HasGetDistance = false;
                }
                else
                {
                    for (int i = 0; i < this.Voyage.Count; i++)
                    {
                        string id = this.Voyage[i].Point.Id;
                        Leg leg = this.Voyage[i];
                        BaseRow row = GetRow(i);
                        if (id == row.Id)
                        {
                           row.Distance = leg.Distance;
                        }
                    }
                    // Unlike CalcDistance, this raises no NewPlanVoyage, so listeners receive no
                    // voyage.
                    this.GetResult();
                }
            }
            else
            {
                this.HasGetDistance = false;
            }
        }

        /// <summary>
        /// Same conversion as Convert for a design reply, with the same row-match check. Legs get
        /// empty SeqPoints and no lock or route-point groups.
        /// </summary>
        private bool DesignConvert(DistanceMsgVO msgVO)
        {
            int succ = msgVO.succ;
            Boolean succSpecified = msgVO.succSpecified;
            String msg = msgVO.msg;
            string msg_code = msgVO.msg_code;
            if (succ == 0)
            {
                return false;
            }

            _voyage = new Voyage();
            LegVO[] legList = msgVO.legList;
            for (int idx = 0; idx < legList.Length; idx++)
            {
                LegVO r = legList[idx];
                string id = r.point_cd;
                BaseRow row = this.GetRow(idx);
                if (row.IsEmpty || row.Id != id)
                {
                    throw new Exception(
                        String.Format("Port {0}: {1} not correspond with {2}", idx + 1, row.Id, id));
                }
               
                Leg leg = new Leg();
                row.Distance = (decimal)r.distance;
                leg.Distance = (decimal)r.distance;
                leg.Point = new CustPoint(row.Port_disp.X, row.Port_disp.Y, row.Port_disp.Id, row.Port_disp.Name);
                leg.SeqPoints = "";
                //路段不用串接
                foreach (RouteVO v in r.routeList)
                {
                    Route route = new Route();
                    route.Distance = (decimal)v.distance;
                    route.Fromid = v.from_cd;
                    route.Toid = v.to_cd;
                    route.Points = v.pointset;
                    leg.Routes.Add(route);
                }
                _voyage.Add(leg);
            }
            return true;
        }
        #region 保存航线

        /// <summary>
        /// Builds the saved model from the filled rows, stopping at the first empty row. For each
        /// row after the start, it adds a LegSegment from the previous row's PortData to this
        /// row's, with one RouteSegment per route nested under it.
        /// </summary>
        private void SavePlanVoyageToInfo(String path, Voyage voyage)
        {
            VoyageInfoModel model = new VoyageInfoModel();
            //预设新路线
            decimal totalDistance = 0.0m;
            // totalLine is not reset between legs, so each route point's TotalDistance is
            // cumulative over the whole voyage.
            decimal totalLine = 0.0m;
            //注意有起始点
            //从第二个开始保存，第一个不经过任何航线
            for (int i = 0; i < this.Root.Nodes.Count; i++)
            {
                if (CheckEmpty(i))
                {
                    break;
                }
                BaseRow row = (BaseRow)Root.Nodes[i];
                // Requires voyage to have a leg for every filled row. The row's distance is
                // overwritten with that leg's distance.
                Leg leg = voyage[i];
                row.Distance = leg.Distance;

                if (i > 0)
                {
                   
                    //构造路线，开始点是第一个港口
                    PortData preParam = (PortData)this.GetRow(i - 1).Tag;
                    PortData curParam = (PortData)this.GetRow(i).Tag;
                    // For example, rows with distances 0, 120 and 80 give TotalDistance 120 on the
                    // second row and 200 on the third.
                    totalDistance += curParam.Distance;
                    curParam.TotalDistance = totalDistance;
                    //插入直航路线
                    LegSegment line = new LegSegment(preParam, curParam, null);

                    decimal weather = curParam.Weather;
                    decimal speed = curParam.Speed;
                    model.AddLegSegment(line);
                    // Routes are chained: each starts at the previous route's end point, and the
                    // first starts at the previous port. Every route point inherits the leg's
                    // weather and speed and gets no port days or charge.
                    foreach (Route r in leg.Routes)
                    {
                        PortData fromParam = preParam;
                        PortData toParam = new PortData(r.Toid);
                        toParam.Weather = weather;
                        toParam.Speed = speed;
                        toParam.Distance = r.Distance;
                        // Weather is treated as a percentage taken off speed. For example, 300 /
                        // ((1 - 25 / 100) * 10) = 40 sea days in the original time unit. A speed
                        // of 0 or weather of 100 makes the divisor zero, and the decimal division
                        // throws.
                        toParam.SeaDays = toParam.Distance / ((1 - weather / 100) * speed);
                        toParam.Arrival = DateUtil.Add(fromParam.Departure, PortData.OrgUnitTime, (double)toParam.SeaDays);
                        toParam.PortDays = 0;
                        toParam.PortCharge = 0;
                        toParam.Departure = toParam.Arrival;
                        //不用EagleEye引入的不精准计算方式
                        toParam.Points = r.Points;
                        totalLine += r.Distance;
                        toParam.TotalDistance = totalLine;
                        RouteSegment iLine = new RouteSegment(fromParam, toParam, null);
                        line.Nodes.Add(iLine);
                        //路径的衔接
                        preParam = toParam;
                    }
                }
            }
            model.Save(path);
        }
        #endregion

        /// <summary>
        /// Sums distance, sea days, port days and port charge over the port rows down to the first
        /// empty one, and writes them onto the result row.
        /// </summary>
        internal void GetResult()
        {
            decimal ds = 0;
            decimal ss = 0;
            decimal ps = 0;
            decimal pc = 0;
            // rowcount is the index of the result row, so the loop covers only port rows.
            int rowcount = this.Root.Nodes.Count - 1;
            int len;
            BaseRow row;
            for (len = 0; len < rowcount; len++ )
            {
                row = this.GetRow(len);
                if (row.IsEmpty)
                {
                    break;
                }
                ds += row.Distance;
                ss += row.SeaDays;
                ps += row.PortDays;
                pc += row.PortCharge;
            }
            BaseRow result = this.GetRow(rowcount);
            result.Distance = ds;
            result.SeaDays = ss;
            result.PortDays = ps;
            result.PortCharge = pc;
            // With no filled rows at all, the result arrival is reset to DateTime.MinValue.
            if (len == 0)
            {
                result.Arrival = DateTime.MinValue;
            }
        }

        #region 事件处理

        //航行日前或天气变化，均会引起下一行刷新

        //港口其实有了，只需要开展或者我稍微改一下就结束
        internal void OnSeaDaysChange(int seq)
        {
            // seq is 1-based; nothing happens when the changed row is empty or out of range.
            if(CheckEmpty(seq - 1)){
                return;
            }

            //去掉起始点
            int rowcount = this.Root.Nodes.Count - 1;
            BaseRow row = this.GetRow(seq - 1);
            //本身不是起始航点，不需要重新计算
            if (!row.IsStart)
            {
                // The start row keeps its own arrival. Any other row arrives at the previous row's
                // departure plus its sea days.
                row.Arrival = DateUtil.Add(this.GetRow(seq - 2).Departure, PortData.OrgUnitTime, (double)row.SeaDays);
            }

            decimal ss = 0;
            for (int i = 0; i <= rowcount; i++)
            {
                row = this.GetRow(i);
                if (row.IsEmpty) 
                {
                    break;
                }
                ss += row.SeaDays;
            }
            // Stores the sum of sea days over the filled rows on the result row.
            this.GetRow(rowcount).SeaDays = ss;
        }

        internal void OnPortDaysChange(int seq)
        {
            if(CheckEmpty(seq - 1)){
                return;
            }
            // Sums port days over the filled rows and stores the total on the result row.
            int rowcount = this.Root.Nodes.Count - 1;
            decimal ps = 0;
            for (int i = 0; i <= rowcount; i++)
            {
                if (CheckEmpty(i)) {
                    break;
                }
                ps += this.GetRow(i).PortDays;
            }
            this.GetRow(rowcount).PortDays = ps;
        }

        //主要是下一行
        internal void OnArrivalChange(int seq)
        {
            if(CheckEmpty(seq - 1)){
                return;
            }
            int rowcount = this.Root.Nodes.Count - 1;
            BaseRow result = this.GetRow(rowcount);
            // Only the start row's arrival sets the voyage start shown on the result row.
            if (seq == 1)
            {
                result.Arrival = this.GetRow(seq - 1).Arrival;
            }
        }

        /// <summary>
        /// seq is 1-based, so seq - 1 is the row that changed. Each later filled row is recomputed
        /// from the departure of the row just before it.
        /// </summary>
        internal void OnDepartureChange(int seq)
        {
            // Stops at the first empty row. The loop bound Count - 1 keeps the result row out of
            // the chain.
            for (int i = seq; i < this.Root.Nodes.Count - 1; i++)
            {
                BaseRow row = GetRow(i);
                if (row.IsEmpty)
                {
                    return;
                }
                row.Arrival = DateUtil.Add(this.GetRow(i - 1).Departure, PortData.OrgUnitTime, (double)row.SeaDays);
            }
        }

        internal void OnPortChargeChange(int seq)
        {
            if(CheckEmpty(seq - 1)){
                return;
            }
            // Sums port charges over the filled rows and stores the total on the result row.
            int rowcount = this.Root.Nodes.Count - 1;
            decimal pc = 0;
            for (int i = 0; i <= rowcount; i++)
            {
                BaseRow row = GetRow(i);

                if (row.IsEmpty)
                {
                    break;
                }
                pc = pc + row.PortCharge;
            }
            this.GetRow(rowcount).PortCharge = pc;
        }

        #endregion

        /// <summary>
        /// An index outside the node range counts as empty, so callers can pass seq - 1 or i - 1
        /// without checking bounds.
        /// </summary>
        private Boolean CheckEmpty(int index)
        {
            BaseRow r = GetRow(index);
            if (r == null)
            {
                return true;
            }
            return r.IsEmpty;
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside the node range.
        /// </summary>
        public BaseRow GetRow(int index)
        {
            if (index < 0 || index>=Root.Nodes.Count)
            {
                return null;
            }
            return (BaseRow)Root.Nodes[index];
        }

        private void AddRow(String id)
        {
        }

        #region 对外事件

        //数据改变
        public event EventHandler<PlanVoyageModelEventArgs> NewPlanVoyage;
        /// <summary>
        /// The voyage is null when the route was invalidated, and is the new _voyage after a
        /// successful calculation.
        /// </summary>
        internal void OnNewPlanVoyage(Voyage v)
        {
            if (NewPlanVoyage != null)
            {
                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs(v);
                NewPlanVoyage(this, e);             
            }
        }

        /// <summary>
        /// Called when HasGetDistance changes from true to false. It zeroes distances on filled
        /// rows from index 1 on and recomputes totals. It then raises NewPlanVoyage with null so
        /// listeners drop the route.
        /// </summary>
        internal void OnPlanNewVoyage()
        {
            //进行距离清空
            for (int i = 1; i < Root.Nodes.Count; i++)
            {
                BaseRow r = GetRow(i);
                if (!r.IsEmpty)
                {
                    r.Distance = 0;
                }
            }
            this.GetResult();
            OnNewPlanVoyage(null);
        }

        //设置质点
        public event EventHandler<PlanVoyageModelEventArgs> SetPort;
        /// <summary>
        /// A new port invalidates the route before anything else, then asks listeners to remove the
        /// drawn line before handing them the port.
        /// </summary>
        internal void OnSetPort(Port p)
        {
            //改变了路线
            this.HasGetDistance = false;
            OnRemoveVoyageLine();
            if (SetPort != null)
            {
                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs(p);
                SetPort(this, e);
            }
        }

        public event EventHandler<PlanVoyageModelEventArgs> RemovePort;
        /// <summary>
        /// Listeners get a Port built from the id alone. The route is invalidated after they run.
        /// </summary>
        internal void OnRemovePort(String id)
        {
            if (RemovePort != null)
            {
                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs(new Port(id));
                RemovePort(this, e);
            }
            //改变了路线
            this.HasGetDistance = false;
        }

        //结果改变
        public event EventHandler<PlanVoyageModelEventArgs> ResultChange;
        /// <summary>
        /// Copies the result row into the display fields, with days as sea days plus port days. For
        /// example, 12.5 sea days and 3 port days give 15.5. It then notifies listeners and marks
        /// the plan unsaved.
        /// </summary>
        internal void OnResultChange()
        {
            BaseRow r = this.GetRow(Root.Nodes.Count - 1);
            _resDistance = r.Distance;
            _resDays = r.SeaDays + r.PortDays;
            if (ResultChange != null)
            {
                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs(ResDistance, ResDays);
                ResultChange(this, e);               
            }
            IsModified = true;
        }

        //清除错误的恶质路线
        public event EventHandler<PlanVoyageModelEventArgs> ClearVoyage;
        /// <summary>
        /// Listeners run first. Invalidating the route afterwards also zeroes row distances if a
        /// route was present.
        /// </summary>
        internal void OnClearVoyage()
        {
            if (ClearVoyage != null)
            {
                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs();
                ClearVoyage(this, e);
            }
            //清除错误航线
            this.HasGetDistance = false;
        }
        //清除之前的航线
        public event EventHandler<PlanVoyageModelEventArgs> RemoveVoyageLine;
        /// <summary>
        /// Only notifies listeners; it changes no state in the model.
        /// </summary>
        internal void OnRemoveVoyageLine()
        {
            if (RemoveVoyageLine != null)
            {
                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs();
                RemoveVoyageLine(this, e);
            }
        }

        public event EventHandler<PlanVoyageModelEventArgs> ChangeVoyageName;
        /// <summary>
        /// Passes the name as given to the setter, without the file suffix the getter adds.
        /// </summary>
        internal void OnChangeVoyageName(String name)
        {
            if (ChangeVoyageName != null)
            {
                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs();
                e.VoyageName = name;
                ChangeVoyageName(this, e);
            }
        }


        public event EventHandler<PlanVoyageModelEventArgs> ChangeModle;
        /// <summary>
        /// PortList is refreshed only when someone listens to ChangeModle.
        /// </summary>
        public void OnChangeMode(Boolean state)
        {
            if (ChangeModle != null)
            {
                RefreshPortList();

                PlanVoyageModelEventArgs e = new PlanVoyageModelEventArgs();
                // When the event args have no list, the event gets a new list filled from
                // PortList.
                if (e.IPortList == null)
                {
                    e.IPortList = new List<Port>();
                    e.IPortList.AddRange(PortList);
                }
                else
                {
                    e.IPortList.Clear();
                    e.IPortList.AddRange(PortList);
                }
                e.IsDesignMode = state;
                ChangeModle(this, e);               
            }
        } 
        #endregion

        /// <summary>
        /// Set by ChangeRPoint and Refresh; -1 means no leg's route point was replaced.
        /// </summary>
        public int IdxOfMRPoint
        {
            get { return _idxOfMRPoint; }
            set { _idxOfMRPoint = value; }
        }

        /// <summary>
        /// The route point sent as the current one with each request. Refresh sets it from MajorRP,
        /// and ChangeRPoint sets it to the new point.
        /// </summary>
        public string RPointId
        {
            get { return _rPointId; }
            set
            {
                if (_rPointId != value)
                {
                    _rPointId = value;
                }
            }
        }

        public string OldRPointId
        {
            get { return _oldRPointId; }
            set
            {
                if (_oldRPointId != value)
                {
                    _oldRPointId = value;
                }
            }
        }

        /// <summary>
        /// Cleared by CalcDistance right after each request.
        /// </summary>
        public string RPointArray
        {
            get { return _rPointArray; }
            set { _rPointArray = value; }
        }

        /// <summary>
        /// Sent to the service as an array by CalcDistance. Entry i belongs to leg i of _voyage.
        /// </summary>
        public List<string> PortIdList
        {
            get { return _portIdList; }
            set { _portIdList = value; }
        }

        public List<Port> PortList
        {
            get { return _portList; }
            set { _portList = value; }
        }

        /// <summary>
        /// Replaced on each successful Convert or DesignConvert. It is null until one of them runs,
        /// unless set here.
        /// </summary>
        public Voyage Voyage
        {
            get { return _voyage; }
            set { _voyage = value; }
        }
    }
}
