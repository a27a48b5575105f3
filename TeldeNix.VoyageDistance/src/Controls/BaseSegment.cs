/*
 * Models a voyage as a three-level tree: a RootSegment's Nodes are LegSegments, and a leg's Nodes
 * are RouteSegments, which are the leaves. Each node keeps its ports, times, distance, speed and
 * weather in a SegmentData held in Tag. The _disp properties turn those values into display text
 * in the configured units, and some of them turn text back into values. Subclass setters chain
 * recalculation. For a route, Speed or Weather sets SeaDays, SeaDays sets ToEta, and ToEta reports
 * to the VoyageInfoModel. For a leg, FromEta sets FromEtd and then ToEta, and is pushed into the
 * leg's first route. Save and Read map the tree onto /voyage/leg/route XML elements that are found
 * by their seq attributes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TeldeNix.Utilities;
using System.Drawing;
using SharpMap.Geometries;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Controls;

namespace TeldeNix.VoyageDistance.Controls
{
    #region BaseSegment

    public abstract class BaseSegment : BaseNode
    {
        #region Public Property

        public override int Seq
        {
            get
            {
                return _seq;
            }
            set
            {
                _seq = value;
            }
        }

        public override bool IsLeaf
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Tag is cast on every access, so it must hold a SegmentData. Every constructor stores one
        /// there before any property can be read.
        /// </summary>
        protected SegmentData Data
        {
            get
            {
                return (SegmentData)Tag;
            }
            set
            {
                Tag = value;
            }
        }

        public Port FromPort
        {
            get
            {
                return Data.FromPort;
            }
        }

        public string From_disp
        {
            get
            {
                return Data.From_disp;
            }
        }

        public virtual DateTime FromEta
        {
            get
            {
                return Data.FromEta;
            }
            set
            {
                Data.FromEta = value;
            }
        }

        public string FromEta_disp
        {
            get
            {
                return Data.FromEta_disp;
            }
            set
            {
                Data.FromEta_disp = value;
            }
        }

        public virtual DateTime FromEtd
        {
            get
            {
                return Data.FromEtd;
            }
            set
            {
                Data.FromEtd = value;
            }
        }

        public string FromEtd_disp
        {
            get
            {
                return Data.FromEtd_disp;
            }
            set
            {
                Data.FromEtd_disp = value;
            }
        }

        public virtual decimal PortDays
        {
            get
            {
                return Data.PortDays;
            }
            set
            {
                Data.PortDays = value;
            }
        }

        public virtual decimal SeaDays
        {
            get
            {
                return Data.SeaDays;
            }
            set
            {
                Data.SeaDays = value;
            }
        }

        public Port ToPort
        {
            get
            {
                return Data.ToPort;
            }
        }

        public string To_disp
        {
            get
            {
                return Data.To_disp;
            }
        }

        public virtual DateTime ToEta
        {
            get
            {
                return Data.ToEta;
            }
            set
            {
                Data.ToEta = value;
            }
        }

        public string ToEta_disp
        {
            get
            {
                return Data.ToEta_disp;
            }
            set
            {
                Data.ToEta_disp = value;
            }
        }

        public virtual decimal Distance
        {
            get
            {
                return Data.Distance;
            }
        }

        public virtual decimal Speed
        {
            get
            {
                return Data.Speed;
            }
            set
            {
                Data.Speed = value;
            }
        }

        public virtual decimal Weather
        {
            get
            {
                return Data.Weather;
            }
            set
            {
                Data.Weather = value;
            }
        }

        public string Points
        {
            get
            {
                return Data.Points;
            }
        }

        public List<PointF> PointList
        {
            get
            {
                // The list is parsed from the Points string on every read, using the point and x/y
                // separators from Constants. The result is not stored, so changes to the returned
                // list do not reach Points.
                return PointUtil.Parse(Data.Points, Constants.CHAR_POINT_SEQ, Constants.CHAR_XY_SEQ);
            }
        }

        public decimal TotalDistance
        {
            get
            {
                return Data.TotalDistance;
            }
        }

        public string Distance_disp
        {
            get
            {
                // UNDEFINE_VALUE marks a distance that is not known yet, and it shows as an empty
                // string. Otherwise the stored value is converted from the shared stored length
                // unit to the unit chosen in SystemConfigure.
                if (Distance != BaseNode.UNDEFINE_VALUE)
                {
                    return UnitUtil.Convert(SegmentData.OrgUnitLong, Distance, SystemConfigure.Instance().UnitLong).ToString(Constants.DF_DISTANCE);
                }
                return "";
            }
        }

        public string TotalDistance_disp
        {
            get
            {
                // Works like Distance_disp but is formatted with DF_DECIMAL rather than
                // DF_DISTANCE.
                if (TotalDistance != BaseNode.UNDEFINE_VALUE)
                {
                    return UnitUtil.Convert(SegmentData.OrgUnitLong, TotalDistance, SystemConfigure.Instance().UnitLong).ToString(Constants.DF_DECIMAL);
                }
                return "";
            }
        }

        public string Weather_disp
        {
            get
            {
                if (Weather != UNDEFINE_VALUE)
                {
                    // A weather of exactly zero uses the integer percent format; any other value
                    // uses the decimal percent format.
                    return string.Format(Weather == 0 ? Constants.DF_INT_PERCENT : Constants.DF_DECIMAL_PERCENT, Weather);
                }
                return "";
            }
            set
            {
                // Trailing percent signs are trimmed, so both "12" and "12%" are accepted.
                string text = value.TrimEnd(Constants.CH_PERCENT);

                try
                {
                    // decimal.Parse throws on text that is not a number. The catch below swallows
                    // the exception and leaves Weather unchanged.
                    decimal weather = decimal.Parse(text);
                    
                    // The comparison happens before clamping, so text equal to the current value
                    // does nothing, even in subclasses whose setters recalculate.
                    if(Weather == weather)
                    {
                        return;
                    }
                    // Input is clamped to 0..99: "-5" becomes 0 and "150%" becomes 99. For values
                    // entered here, this keeps the (1 - Weather / 100) factor in GetSeaDays at
                    // 0.01 or more.
                    if (weather < 0)
                    {
                        weather = 0;
                    }
                    else if (weather >= 100)
                    {
                        weather = 99;
                    }
                    // This goes through the virtual Weather setter, so on a RouteSegment it also
                    // recomputes SeaDays and ToEta.
                    Weather = weather;
                }
                catch
                {
                    //DO nothing
                }
            }
        }

        public string Speed_disp
        {
            get
            {
                if (Speed != UNDEFINE_VALUE)
                {
                    // Speed is shown with no unit conversion, unlike distance and days.
                    return Speed.ToString(Constants.DF_DECIMAL);
                }
                return "";
            }
            set
            {
                // As in Weather, unparsable text is ignored and the old value stays; so is a
                // speed of zero or less, which GetSeaDays would divide by.
                decimal speed;
                if (decimal.TryParse(value, out speed) && speed > 0)
                {
                    Speed = speed;
                }
            }
        }

        public string SeaDays_disp
        {
            get
            {
                if (SeaDays != UNDEFINE_VALUE)
                {
                    // The value is converted from the stored time unit to the configured display
                    // unit. There is no text setter, so sea days change only through SeaDays
                    // itself.
                    return UnitUtil.Convert(SegmentData.OrgUnitTime, SeaDays, SystemConfigure.Instance().UnitTime).ToString(Constants.DF_DECIMAL);
                }
                return "";
            }
        }

        public string PortDays_disp
        {
            get
            {
                if (PortDays != UNDEFINE_VALUE)
                {
                    return UnitUtil.Convert(SegmentData.OrgUnitTime, PortDays, SystemConfigure.Instance().UnitTime).ToString(Constants.DF_DECIMAL);
                }
                return "";
            }
            set
            {
                // Converted from the display unit back to the stored unit before the setter runs,
                // so subclass recalculation works in stored units. Unparsable text is ignored.
                decimal days;
                if (decimal.TryParse(value, out days))
                {
                    PortDays = UnitUtil.Convert(SystemConfigure.Instance().UnitTime, days, SegmentData.OrgUnitTime);
                }
            }
        }

        #endregion

        #region Constructor

        public BaseSegment()
        {
            Data = new SegmentData();
        }

        public BaseSegment(BaseSegment parent)
            : this()
        {
            Parent = parent;
        }

        public BaseSegment(PortData from, PortData to, BaseSegment parent)
        {
            // Builds the data from the two port records instead of chaining to the parameterless
            // constructor.
            Data = new SegmentData(from, to);
            Parent = parent;
        }

        #endregion

        #region Read & Save

        /// <summary>
        /// Each subclass loads its own element and then creates and reads its children. The result
        /// tells whether anything was loaded.
        /// </summary>
        public abstract bool Read(XmlUtil xmlUtil);

        #endregion

        #region Misc

        public decimal GetSeaDays()
        {
            // Returns 0 when the distance is unknown. Otherwise sea time is distance over
            // effective speed, where weather cuts the speed by that percentage. For example,
            // distance 240, weather 20 and speed 10 give 240 / (0.8 x 10) = 30.
            if (Distance == UNDEFINE_VALUE)
            {
                return 0;
            }
            return Distance / ((1 - Weather / 100) * Speed);
        }

        public DateTime GetFromEtd()
        {
            // Departure is arrival plus port stay, both in the shared stored time unit. With
            // PortDays 1.5, the result is one and a half of those units after FromEta. The decimal
            // is cast to double for DateUtil.Add.
            return DateUtil.Add(FromEta, SegmentData.OrgUnitTime, (double)PortDays);
        }

        public DateTime GetToEta()
        {
            // Arrival at the next port is departure plus sea time. A change to FromEta or PortDays
            // reaches ToEta only after FromEtd has been recomputed, and the subclass setters do
            // the steps in that order.
            return DateUtil.Add(FromEtd, SegmentData.OrgUnitTime, (double)SeaDays);
        }

        #endregion
    }

    #endregion

    //Root
    public class RootSegment : BaseSegment
    {
        public RootSegment()
            : base()
        {
        }

        public override bool IsLeaf
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Each leg appends its own element and then its routes. The document is written once,
        /// after all legs are done.
        /// </summary>
        public override void Save(XmlUtil xmlUtil)
        {
            foreach (BaseSegment leg in Nodes)
            {
                leg.Save(xmlUtil);
            }
            xmlUtil.SaveXmlDocument();
        }

        public override bool Read(XmlUtil xmlUtil)
        {
            // The number of /voyage children decides how many legs are created. An empty voyage
            // returns false and adds nothing to Nodes.
            int legCount = xmlUtil.GetChildCount("/voyage");
            if (legCount == 0)
            {
                return false;
            }
            for (int i = 0; i < legCount; i++)
            {
                // Read finds the leg's element by Seq rather than by position. Loading therefore
                // depends on each leg's Seq matching the seq attribute that Save wrote.
                LegSegment leg = new LegSegment(null);
                Nodes.Add(leg);
                leg.Read(xmlUtil);
            }
            return true;
        }
    }

    //Leg
    public class LegSegment : BaseSegment
    {
        public override bool IsLeaf
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only stores the value. A leg's ToEta is recomputed when FromEtd is set, not when SeaDays
        /// is set.
        /// </summary>
        public override decimal SeaDays
        {
            set
            {
                base.SeaDays = value;
            }
        }

        public override decimal PortDays
        {
            set
            {
                base.PortDays = value;
                // The new port stay moves the departure, and the FromEtd setter then moves ToEta.
                FromEtd = GetFromEtd();
            }
        }

        public override DateTime ToEta
        {
            set
            {
                // Only an actual change notifies the model and marks it modified. The model is
                // called with -1 in the route position because this is a leg.
                if (base.ToEta != value)
                {
                    base.ToEta = value;
                    ((VoyageInfoModel)FindModel()).OnToEtaChanged(Seq, -1);
                    FindModel().IsModified = true;
                }
            }
        }

        public override DateTime FromEta
        {
            set
            {
                // FromEta is stored before GetFromEtd reads it. The new arrival is then pushed
                // into the first route, if the leg has one yet, so that route starts when the
                // leg does.
                if (base.FromEta != value)
                {
                    base.FromEta = value;
                    FromEtd = GetFromEtd();
                    BaseSegment firstRoute = Nodes.Count > 0 ? (BaseSegment)Nodes[0] : null;
                    if (firstRoute != null)
                    {
                        firstRoute.FromEta = value;
                    }
                    FindModel().IsModified = true;
                }
            }
        }

        public override DateTime FromEtd
        {
            set
            {
                // Sets ToEta from the new departure. The ToEta setter then notifies the model if
                // the time moved.
                base.FromEtd = value;
                ToEta = GetToEta();
            }
        }

        public LegSegment(BaseSegment parent)
            : base(parent)
        {
        }

        public LegSegment(PortData from, PortData to, BaseSegment parent)
            : base(from, to, parent)
        {
        }

        public override void Save(XmlUtil xmlUtil)
        {
            // AddParentNode appends a new leg element, and [last()] addresses that element, so the
            // attributes land on the leg just added.
            xmlUtil.AddParentNode("leg");
            string nodePath = "/voyage/leg[last()]";
            // seq is written before the routes are saved, because RouteSegment.Save finds its leg
            // element by this attribute.
            xmlUtil.AddAttribute(nodePath, "seq", Seq.ToString());

            Data.SaveLeg(xmlUtil, nodePath);

            foreach (BaseSegment route in Nodes)
            {
                route.Save(xmlUtil);
            }
        }

        public override bool Read(XmlUtil xmlUtil)
        {
            string nodePath = "/voyage/leg[@seq='" + Seq + "']";
            Data.ReadLeg(xmlUtil, nodePath);
            // Every child of the leg element is read as a route.
            int childCount = xmlUtil.GetChildCount(nodePath);

            for (int i = 0; i < childCount; i++)
            {
                RouteSegment route = new RouteSegment(null);
                Nodes.Add(route);
                route.Read(xmlUtil);
            }
            return true;
        }
    }

    //Route
    public class RouteSegment : BaseSegment
    {
        public override bool IsLeaf
        {
            get
            {
                return true;
            }
        }

        public override decimal Weather
        {
            set
            {
                // An unchanged value is ignored. A change recomputes SeaDays, which flows through
                // ToEta to the model, and then marks the model modified.
                if (base.Weather != value)
                {
                    base.Weather = value;
                    SeaDays = GetSeaDays();
                    FindModel().IsModified = true;
                }
            }
        }

        public override decimal Speed
        {
            set
            {
                if (base.Speed != value)
                {
                    // Same chain as Weather: SeaDays, then ToEta, then the model.
                    base.Speed = value;
                    SeaDays = GetSeaDays();
                    FindModel().IsModified = true;
                }
            }
        }

        public override decimal SeaDays
        {
            set
            {
                base.SeaDays = value;
                // A route recomputes ToEta directly from SeaDays, unlike a leg.
                ToEta = GetToEta();
            }
        }

        public override DateTime FromEta
        {
            set
            {
                // Recomputes without a change check, so when a leg pushes its FromEta here, the
                // route's FromEtd and ToEta both move.
                base.FromEta = value;
                FromEtd = GetFromEtd();
            }
        }

        public override decimal PortDays
        {
            set
            {
                base.PortDays = value;
                FromEtd = GetFromEtd();
            }
        }

        public override DateTime FromEtd
        {
            set
            {
                base.FromEtd = value;
                ToEta = GetToEta();
            }
        }

        public override DateTime ToEta
        {
            set
            {
                // Every set notifies the model with the leg's Seq and this route's Seq, even when
                // the time is unchanged. This setter does not mark the model modified itself.
                base.ToEta = value;
                ((VoyageInfoModel)FindModel()).OnToEtaChanged(Parent.Seq, Seq);
            }
        }

        public RouteSegment(BaseSegment parent)
            : base(parent)
        {
        }

        public RouteSegment(PortData from, PortData to, BaseSegment parent)
            : base(from, to, parent)
        {
        }

        public override void Save(XmlUtil xmlUtil)
        {
            // The parent leg's element is found by its seq attribute. AddChildNode appends a route
            // to it, and [last()] addresses that new route.
            string nodePath = "/voyage/leg[@seq='" + Parent.Seq.ToString() + "']";
            xmlUtil.AddChildNode(nodePath, "route");
            nodePath += "/route[last()]";
            xmlUtil.AddAttribute(nodePath, "seq", Seq.ToString());

            Data.SaveRoute(xmlUtil, nodePath);
        }

        public override bool Read(XmlUtil xmlUtil)
        {
            // Both seq values are used, because a route's seq is matched only within its own leg's
            // element.
            string nodePath = "/voyage/leg[@seq='" + Parent.Seq +
                "']" + "/route[@seq='" + Seq + "']";
            Data.ReadRoute(xmlUtil, nodePath);
            return true;
        }
    }
}
