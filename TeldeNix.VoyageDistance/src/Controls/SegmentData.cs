/*
 * Holds the values of one voyage segment: departure and arrival ports, arrival and departure
 * times, port and sea days, distance, speed, weather, running total distance and a point string.
 * The _disp time properties format times with DateUtil.GetShortTime and parse text back with
 * DateTime.Parse. Those strings are what gets saved. SaveCommon and ReadCommon write and read the
 * same attributes on one XML element, and the Route variants add the points attribute. The stored
 * time and length units are static, so all segments share them.
 */
using System;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Utils;

namespace TeldeNix.VoyageDistance.Controls
{
    public class SegmentData
    {
        /// <summary>
        /// Never null once constructed: both constructors assign the port properties, and the
        /// setters turn null into an empty Port.
        /// </summary>
        private Port _fromPort;
        private Port _toPort;
        private DateTime _fromEta;
        private DateTime _fromEtd;
        private decimal _portDays;
        private decimal _seaDays;
        private DateTime _toEta;
        private decimal _distance;
        private decimal _speed;
        private decimal _weather;
        private decimal _totalDistance;
        /// <summary>
        /// Not written by SaveCommon or read by ReadCommon, so it is not kept across a save and
        /// load.
        /// </summary>
        private decimal _totalDays;
        private string _points;

        /// <summary>
        /// Static with getters only, so every segment reads the same stored time and length units.
        /// BaseSegment converts between these and the display units.
        /// </summary>
        private static UnitUtil.UNIT_TIME _orgUnitTime;
        private static UnitUtil.UNIT_LONG _orgUnitLong;

        #region public Property

        public Port FromPort
        {
            get
            {
                return _fromPort;
            }
            set
            {
                // Null becomes an empty Port. A value equal to the current port keeps the existing
                // object. Any other value is stored as a new Port built from it, not as the value
                // itself.
                if (value == null)
                {
                    _fromPort = new Port();
                }
                else if (_fromPort == null || !_fromPort.Equals(value))
                {
                    _fromPort = new Port(value);
                }
            }
        }

        public Port ToPort
        {
            get
            {
                return _toPort;
            }
            set
            {
                // Same rules as FromPort.
                if (value == null)
                {
                    _toPort = new Port();
                }
                else if (_toPort == null || !_toPort.Equals(value))
                {
                    _toPort = new Port(value);
                }
            }
        }

        public string From_disp
        {
            get
            {
                // Depends on _fromPort being set, which both constructors ensure.
                return _fromPort.Name;
            }
        }

        public string To_disp
        {
            get
            {
                return _toPort.Name;
            }
        }

        public DateTime FromEta
        {
            get
            {
                return _fromEta;
            }
            set
            {
                _fromEta = value;
            }
        }

        public string FromEta_disp
        {
            get
            {
                // The text holds only what GetShortTime writes. Since this text is what gets
                // saved, a save and load keeps only that precision.
                return DateUtil.GetShortTime(_fromEta);
            }
            set
            {
                // DateTime.Parse uses the current culture and throws FormatException on unreadable
                // text. ReadCommon passes saved attributes through here.
                _fromEta = DateTime.Parse(value);
            }
        }

        public DateTime FromEtd
        {
            get
            {
                return _fromEtd;
            }
            set
            {
                _fromEtd = value;
            }
        }

        public string FromEtd_disp
        {
            get
            {
                return DateUtil.GetShortTime(_fromEtd);
            }
            set
            {
                _fromEtd = DateTime.Parse(value);
            }
        }

        public decimal PortDays
        {
            get
            {
                return _portDays;
            }
            set
            {
                _portDays = value;
            }
        }

        public decimal SeaDays
        {
            get
            {
                return _seaDays;
            }
            set
            {
                _seaDays = value;
            }
        }

        public DateTime ToEta
        {
            get
            {
                return _toEta;
            }
            set
            {
                _toEta = value;
            }
        }

        public string ToEta_disp
        {
            get
            {
                return DateUtil.GetShortTime(_toEta);
            }
            set
            {
                _toEta = DateTime.Parse(value);
            }
        }

        public decimal Distance
        {
            get
            {
                return _distance;
            }
            set
            {
                _distance = value;
            }
        }

        public decimal Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
            }
        }

        public decimal Weather
        {
            get
            {
                return _weather;
            }
            set
            {
                _weather = value;
            }
        }

        public decimal TotalDistance
        {
            get
            {
                return _totalDistance;
            }
            set
            {
                _totalDistance = value;
            }
        }

        public decimal TotalDays
        {
            get
            {
                return _totalDays;
            }
            set
            {
                _totalDays = value;
            }
        }

        public string Points
        {
            get
            {
                return _points;
            }
            set
            {
                _points = value;
            }
        }

        public static UnitUtil.UNIT_TIME OrgUnitTime
        {
            get
            {
                return _orgUnitTime;
            }
        }

        public static UnitUtil.UNIT_LONG OrgUnitLong
        {
            get
            {
                return _orgUnitLong;
            }
        }

        #endregion

        #region Constructor

        public SegmentData()
        {
            FromPort = new Port();
            ToPort = new Port();
        }

        public SegmentData(PortData start, PortData end)
        {
            // The port, port stay and times on the departure side come from start.
            FromPort = start.Port_disp;
            ToPort = end.Port_disp;
            PortDays = start.PortDays;
            FromEta = start.Arrival;
            FromEtd = start.Departure;

            // Sea time, speed, weather, distance, points and the running total come from end, the
            // record of the port being reached.
            SeaDays = end.SeaDays;
            ToEta = end.Arrival;
            Speed = end.Speed;
            Weather = end.Weather;
            Distance = end.Distance;
            Points = end.Points;
            TotalDistance = end.TotalDistance;
        }

        #endregion

        #region Read & Save
        /// <summary>
        /// Numbers use the N2 format, which rounds to two decimals and adds group separators for
        /// the current culture. Under en-US, 1234.567 is written as 1,234.57. ReadCommon's
        /// decimal.Parse accepts those separators when the culture is the same.
        /// </summary>
        private void SaveCommon(XmlUtil xmlUtil, string nodePath)
        {
            xmlUtil.AddAttribute(nodePath, "fromId", FromPort.Id);
            xmlUtil.AddAttribute(nodePath, "fromName", FromPort.Name);
            xmlUtil.AddAttribute(nodePath, "fromLoc", FromPort.Location);
            xmlUtil.AddAttribute(nodePath, "fromEta", FromEta_disp);
            xmlUtil.AddAttribute(nodePath, "fromEtd", FromEtd_disp);
            xmlUtil.AddAttribute(nodePath, "portDays", PortDays.ToString("N2"));

            xmlUtil.AddAttribute(nodePath, "toId", ToPort.Id);
            xmlUtil.AddAttribute(nodePath, "toName", ToPort.Name);
            xmlUtil.AddAttribute(nodePath, "toLoc", ToPort.Location);
            xmlUtil.AddAttribute(nodePath, "toEta", ToEta_disp);

            xmlUtil.AddAttribute(nodePath, "distance", Distance.ToString("N2"));
            xmlUtil.AddAttribute(nodePath, "speed", Speed.ToString("N2"));
            xmlUtil.AddAttribute(nodePath, "weather", Weather.ToString("N2"));
            xmlUtil.AddAttribute(nodePath, "seaDays", SeaDays.ToString("N2"));
            xmlUtil.AddAttribute(nodePath, "totalDistance", TotalDistance.ToString("N2"));
        }

        public void SaveLeg(XmlUtil xmlUtil, string nodePath)
        {
            SaveCommon(xmlUtil, nodePath);
        }

        public void SaveRoute(XmlUtil xmlUtil, string nodePath)
        {
            SaveCommon(xmlUtil, nodePath);
            // Only routes store points; leg elements carry none.
            xmlUtil.AddAttribute(nodePath, "points", Points);
        }

        private void ReadCommon(XmlUtil xmlUtil, string nodePath)
        {
            // Writes into the Port objects already held rather than replacing them, so both ports
            // must be non-null, which the constructors ensure.
            FromPort.Id = xmlUtil.GetXmlNodeValue(nodePath, "fromId");
            FromPort.Name = xmlUtil.GetXmlNodeValue(nodePath, "fromName");
            FromPort.Location = xmlUtil.GetXmlNodeValue(nodePath, "fromLoc");
            FromEta_disp = xmlUtil.GetXmlNodeValue(nodePath, "fromEta");
            FromEtd_disp = xmlUtil.GetXmlNodeValue(nodePath, "fromEtd");
            // decimal.Parse throws if the returned text is not a number. Loading then stops, and
            // the fields read before that point stay set.
            PortDays = decimal.Parse(xmlUtil.GetXmlNodeValue(nodePath, "portDays"));

            ToPort.Id = xmlUtil.GetXmlNodeValue(nodePath, "toId");
            ToPort.Name = xmlUtil.GetXmlNodeValue(nodePath, "toName");
            ToPort.Location = xmlUtil.GetXmlNodeValue(nodePath, "toLoc");
            ToEta_disp = xmlUtil.GetXmlNodeValue(nodePath, "toEta");

            Distance = decimal.Parse(xmlUtil.GetXmlNodeValue(nodePath, "distance"));
            Speed = decimal.Parse(xmlUtil.GetXmlNodeValue(nodePath, "speed"));
            Weather = decimal.Parse(xmlUtil.GetXmlNodeValue(nodePath, "weather"));
            SeaDays = decimal.Parse(xmlUtil.GetXmlNodeValue(nodePath, "seaDays"));
            TotalDistance = decimal.Parse(xmlUtil.GetXmlNodeValue(nodePath, "totalDistance"));
        }

        public void ReadLeg(XmlUtil xmlUtil, string nodePath)
        {
            ReadCommon(xmlUtil, nodePath);
        }

        public void ReadRoute(XmlUtil xmlUtil, string nodePath)
        {
            // Points is read before the common attributes, so it is set even if a later parse
            // throws.
            Points = xmlUtil.GetXmlNodeValue(nodePath, "points");
            ReadCommon(xmlUtil, nodePath);
        }

        #endregion
    }
}
