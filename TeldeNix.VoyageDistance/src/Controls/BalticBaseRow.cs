/*
 * Base tree row for one route leg, holding its ports and points in a BalticInfoData that both
 * constructors create. Subclasses supply Read to fill that data from XML. PointList parses the
 * stored point string into a new list on every access, using the point and coordinate separators
 * from Constants.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using TeldeNix.Utilities;
    using TeldeNix.VoyageDistance.Utils;

    public abstract class BalticBaseRow : BaseNode
    {
        private BalticInfoData _data;

        public BalticInfoData Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public override int Seq
        {
            get { return _seq; }
            set { _seq = value; }
        }

        public String Points
        {
            get { return Data.Points; }
        }

        public List<PointF> PointList
        {
            get { return PointUtil.Parse(Data.Points, Constants.CHAR_POINT_SEQ, Constants.CHAR_XY_SEQ); }
        }

        #region construct and destory
        public BalticBaseRow()
        {
            Data = new BalticInfoData();
        }

        public BalticBaseRow(BalticBaseRow parent) : base(parent)
        {
            Data = new BalticInfoData();
        }

        #endregion

        #region method

        public abstract bool Read(XmlUtil xmlUtil);

        #endregion
    }
}
