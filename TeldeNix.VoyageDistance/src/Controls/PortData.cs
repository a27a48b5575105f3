/*
 * Wraps one Port and adds the figures of the leg that reaches it: Id, Name, X, Y, Country and
 * TimeZone read through the wrapped Port, while the leg figures are plain fields. Both
 * constructors start every figure except TotalDistance at its unset marker; the id constructor
 * then asks PortConfigure to fill in the port from its id. Setting Port_disp to null clears the
 * port and the leg figures together. The two original-unit properties are static, so every
 * PortData shares them.
 */
using System;
using SharpMap.Data;
using SharpMap.Geometries;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.Utilities;

namespace TeldeNix.VoyageDistance.Controls {
    /// <summary>
    /// Holds one port of a voyage together with the figures of the leg that reaches it. decimal.MinValue
    /// marks a numeric value that is not set and DateTime.MinValue marks an unset time.
    /// </summary>
    public  class PortData {
        /// <summary>
        /// Never null after construction: both constructors assign it, and the Port_disp setter
        /// replaces null with a new empty Port.
        /// </summary>
        private Port _port_disp;

        private string _portType;
        /// <summary>
        /// Static, so one value is shared by all instances rather than held per port.
        /// </summary>
        private static UnitUtil.UNIT_LONG _orgUnitLong;
        private decimal _distance;
        private decimal _totalDistance;
        private decimal _weather;
        private decimal _speed;
        private static UnitUtil.UNIT_TIME _orgUnitTime;
        private decimal _seaDays;
        private decimal _portDays;
        private decimal _portCharge;
        private DateTime _arrival;
        private DateTime _departure;
        private String _points;

        #region 公共属性部分
        //port属性
        #region port属性
        public string Id {
            get { return this.Port_disp.Id; }
        }
        public string Name {
            get { return this.Port_disp.Name; }
        }
        public double X {
            get { return this.Port_disp.X; }
        }
        public double Y {
            get { return this.Port_disp.Y; }
        }
        public Port Port_disp {
            get { return _port_disp; }
            // Assigning null does not store null. It swaps in a new empty Port and resets every
            // leg figure to its unset marker, MinValue. PortType and Points are kept.
            set {
                if (value == null) {
                    this._port_disp = new Port();
                    // TotalDistance is not among the values reset here and keeps whatever it held.
                    this.Distance = decimal.MinValue;
                    this.Weather = decimal.MinValue;
                    this.Speed = decimal.MinValue;
                    this.SeaDays = decimal.MinValue;
                    this.PortDays = decimal.MinValue;
                    this.PortCharge = decimal.MinValue;
                    this.Arrival = DateTime.MinValue;
                    this.Departure = DateTime.MinValue;
                    return;
                }

                // When the incoming port equals the current one, the existing instance is kept.
                // Otherwise a new Port built from the value is stored instead of the passed
                // reference. Unlike the null case, the leg figures are left as they are.
                if (!_port_disp.Equals(value)) {
                    this._port_disp = new Port(value);
                }
            }
        }

        //经过港口或目的港标志
        public string PortType {
            get { return _portType; }
            set { _portType = value; }
        }
        //所属港的国家
        public String Country {
            get { return Port_disp.Country; }
            // Writes through to the wrapped Port, so the change lands on that Port object rather
            // than on a field of this class.
            set { Port_disp.Country = value; }
        }
        //时区
        public String TimeZone {
            get { return Port_disp.Utc_disp; }
        }
        #endregion

        //segmentdata属性
        #region segmentdata属性
        //distance的原始单位
        public static UnitUtil.UNIT_LONG OrgUnitLong {
            get { return PortData._orgUnitLong; }
        }
        //此段的距离
        public decimal Distance {
            get { return this._distance; }
            set { this._distance = value; }
        }
        //累计达到此点的距离
        public decimal TotalDistance {
            get { return this._totalDistance; }
            set { this._totalDistance = value; }
        }
        public decimal Weather {
            get { return this._weather; }
            set { this._weather = value; }
        }
        public decimal Speed {
            get { return this._speed; }
            set { this._speed = value; }
        }
        //speed原始单位
        public static UnitUtil.UNIT_TIME OrgUnitTime {
            get { return PortData._orgUnitTime; }
        }
        public decimal SeaDays {
            get { return this._seaDays; }
            set { this._seaDays = value; }
        }
        public decimal PortDays {
            get { return this._portDays; }
            set { this._portDays = value; }
        }
        public decimal PortCharge {
            get { return this._portCharge; }
            set { this._portCharge = value; }
        }
        public DateTime Arrival {
            get { return this._arrival; }
            set { this._arrival = value; }
        }
        public DateTime Departure
        {
            get { return this._departure; }
            set { this._departure = value; }
        }
        public String Points {
            get { return this._points; }
            set { this._points = value; }
        }
        //判断此点派生出来的Port是否为空 True为空
        public bool IsEmpty {
            get {
                // True only when Id is exactly the empty string. A null Id gives false.
                if (Id == "") {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #endregion
     


        #region ctor
        /// <summary>
        /// _totalDistance is not set here, so it starts at the decimal default of 0 rather than
        /// MinValue. PortType and Points start as null.
        /// </summary>
        public PortData() {
            this._distance = decimal.MinValue;
            _weather = decimal.MinValue;
            this._speed = decimal.MinValue;
            this._seaDays = decimal.MinValue;
            this._portDays = decimal.MinValue;
            this._portCharge = decimal.MinValue;
            this._arrival = DateTime.MinValue;
            this._departure = DateTime.MinValue;

            this._port_disp = new Port();
        }
        public PortData(string id) {
            this._distance = decimal.MinValue;
            _weather = decimal.MinValue;
            this._speed = decimal.MinValue;
            this._seaDays = decimal.MinValue;
            this._portDays = decimal.MinValue;
            this._portCharge = decimal.MinValue;
            this._arrival = DateTime.MinValue;
            this._departure = DateTime.MinValue;

            this._port_disp = new Port(id);
            // The field is passed by ref, so the lookup can fill in or replace the stored Port
            // itself after it was built from the id alone.
            PortConfigure.Instance().GetPortWithId(ref _port_disp);
        }
        #endregion
    }

   
}
