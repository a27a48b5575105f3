/*
 * Carries one leg's origin port, destination port and point string, all filled from attributes of
 * a single XML node. ReadLeg writes the port attributes into the existing Port objects and then
 * reads the points. The port setters never leave a port null, so From and To can always read a
 * name.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using System;
    using TeldeNix.VoyageDistance.Configure.Port;
    using TeldeNix.Utilities;

    /// <summary>
    /// class for store the sub data of one row
    /// </summary>
    public class BalticInfoData
    {
        private Port _fromPort = new Port();
        private Port _toPort = new Port();

        //添加了From和To两个属性，用于界面上的绑定
        public Port FromPort
        {
            get
            {
                return _fromPort;
            }
            set
            {
                // A null assignment resets the port to an empty Port instead of storing null.
                if (value == null)
                {
                    _fromPort = new Port();
                    return;
                }
                // Stores a Port constructed from value, not the passed reference. When the current
                // port already equals value, nothing is replaced.
                if (_fromPort == null || !_fromPort.Equals(value))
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
                if (value == null)
                {
                    _toPort = new Port();
                    return;
                }
                // Follows the same null and equality rules as FromPort.
                if (_toPort == null || !_toPort.Equals(value))
                {
                    _toPort = new Port(value);
                }
            }
        }

        public String From
        {
            get { return FromPort.Name; }
           
        }

        public String To
        {
            get { return ToPort.Name; }
        }

        private string _points;

        public string Points
        {
            get { return _points; }
            set { _points = value; }
        }



        public BalticInfoData()
        {
        }

        /// <summary>
        /// read and set the common sub data from xml node
        /// </summary>
        /// <param name="xmlUtil"></param>
        /// <param name="nodePath"></param>
        private void ReadCommon(XmlUtil xmlUtil, String nodePath)
        {
            // from port
            FromPort.Id = xmlUtil.GetXmlNodeValue(nodePath, "fromId");
            FromPort.Name = xmlUtil.GetXmlNodeValue(nodePath, "fromName");
            FromPort.Location = xmlUtil.GetXmlNodeValue(nodePath, "fromLoc");
            // to port
            ToPort.Id = xmlUtil.GetXmlNodeValue(nodePath, "toId");
            ToPort.Name = xmlUtil.GetXmlNodeValue(nodePath, "toName");
            ToPort.Location = xmlUtil.GetXmlNodeValue(nodePath, "toLoc");

        }

        public void ReadLeg(XmlUtil xmlUtil, String nodePath)
        {
            // Both ports are filled before the route points, and all of them come from attributes
            // of the same node.
            ReadCommon(xmlUtil, nodePath);
            // point
            Points = xmlUtil.GetXmlNodeValue(nodePath, "points");
        }
    }
}
