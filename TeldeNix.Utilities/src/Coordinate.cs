/*
 * Converts geographic positions between decimal degrees and degree, minute and second form. The
 * static Coordinate methods build a Longtitude and a Latitude and call their BaseCoordinate parse
 * methods, which fill Degree, Minute, Second and Decimal together. ToString then prints those
 * parts with a hemisphere letter that the Flag getter derives from the sign of Decimal.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace TeldeNix.Utilities
{
    public class Coordinate
    {
        public static char COORDINATE_SPLITER = ',';

        /// <summary>
        /// Input is "longitude,latitude". Output is the latitude text, a space, then the longitude
        /// text, or "" for null, empty or comma-free input. Example: "116.5,39.25" gives 39, 15, 0,
        /// N followed by 116, 30, 0, E. Anything after a second comma is ignored.
        /// </summary>
        public static string ParseDecimalPos(string dec)
        {
            if (dec == null || dec == "" || dec.IndexOf(COORDINATE_SPLITER) == -1)
                return "";

            string[] pos = dec.Split(COORDINATE_SPLITER);
            Longtitude lon = new Longtitude();
            lon.ParseDecimalCoordinate(pos[0].Trim());
            Latitude lat = new Latitude();
            lat.ParseDecimalCoordinate(pos[1].Trim());

            return lat + " " + lon;
        }

        public static string ParseDecimalPos(PointF point)
        {
            // Invariant formatting keeps the decimal point from becoming a comma, which would
            // collide with COORDINATE_SPLITER; X is read as longitude.
            return ParseDecimalPos(string.Format(CultureInfo.InvariantCulture, "{0},{1}", point.X, point.Y));
        }

        /// <summary>
        /// Needs exactly two parts, else returns null. The part ending in E or W is the longitude
        /// in either order; if neither does, the first part is the latitude. Element 0 of the
        /// result is the longitude and element 1 the latitude, following COORDINATE_TYPE.
        /// </summary>
        public static BaseCoordinate[] ParseDMS(string dms, char seqXY)
        {
            BaseCoordinate[] coords = new BaseCoordinate[2];

            string[] dmss = dms.Split(seqXY);
            if (dmss.Length != 2) return null;

            string lon;
            string lat;
            if (dmss[0].EndsWith(BaseCoordinate.FLAGS[(int)BaseCoordinate.COORDINATE_FLAG.EAST].ToString())
                || dmss[0].EndsWith(BaseCoordinate.FLAGS[(int)BaseCoordinate.COORDINATE_FLAG.WEST].ToString()))
            {
                lon = dmss[0];
                lat = dmss[1];
            }
            else
            {
                lon = dmss[1];
                lat = dmss[0];
            }
            coords[(int)BaseCoordinate.COORDINATE_TYPE.LONGTITUDE] = new Longtitude();
            coords[(int)BaseCoordinate.COORDINATE_TYPE.LONGTITUDE].ParseDegreeCoordinate(lon);
            coords[(int)BaseCoordinate.COORDINATE_TYPE.LATITUDE] = new Latitude();
            coords[(int)BaseCoordinate.COORDINATE_TYPE.LATITUDE].ParseDegreeCoordinate(lat);

            return coords;
        }
    }

    public abstract class BaseCoordinate
    {
        /// <summary>
        /// Ordered like COORDINATE_FLAG, so FLAGS[(int)flag] is that flag's letter.
        /// </summary>
        public static char[] FLAGS = new char[] { 'E', 'S', 'W', 'N' };
        
        public enum COORDINATE_TYPE
        {
            LONGTITUDE,
            LATITUDE,
        }

        public enum COORDINATE_FLAG
        {
            EAST,
            SOUTH,
            WEST,
            NORTH,
        }

        private int _degree = 0;
        public int Degree
        {
            get { return _degree; }
            set { _degree = value; }
        }
        private int _minute = 0;
        public int Minute
        {
            get { return _minute; }
            set { _minute = value; }
        }
        private int _second = 0;
        public int Second
        {
            get { return _second; }
            set { _second = value; }
        }
      
        private double _decimal = 0;
        public double Decimal
        {
            get { return _decimal; }
            set { _decimal = value; }
        }
        /// <summary>
        /// Set by the Flag setters and read only by CalculateDecimal; the Flag getters ignore it.
        /// </summary>
        protected COORDINATE_FLAG _flag;
        public abstract COORDINATE_FLAG Flag
        {
            get;
            set;
        }


        // 根据Decimal的值计算度分秒值
        public void ParseDecimalCoordinate(double c)
        {
            this.Decimal = c;

            //形如34.5对应的度分秒
            double absolute = Math.Abs(c);
            // Rounds to whole seconds and splits the absolute value, so the sign survives only in
            // Decimal. Example: 34.5 gives 124200 seconds, so 34 degrees, 2070 % 60 = 30 minutes
            // and 0 seconds. 0.99999 rounds to 3600 seconds, i.e. exactly 1 degree.
            int totalSeconds = (int)Math.Round(absolute * 3600);
            this.Degree = totalSeconds / 3600;
            this.Minute = totalSeconds / 60 % 60;
            this.Second = totalSeconds % 60;
        }

        public virtual void ParseDecimalCoordinate(string coor)
        {
            double c = double.Parse(coor, CultureInfo.InvariantCulture);
            ParseDecimalCoordinate(c);
        }

        //计算Decimal的值
        public void CalculateDecimal()
        {
            // Example: 34, 30, 15 gives 34 + 0.5 + 0.0041667 = 34.5041667.
            this.Decimal = this.Degree + this.Minute / 60d + this.Second / 3600d;
            if (_flag == COORDINATE_FLAG.WEST || _flag == COORDINATE_FLAG.SOUTH)
                this.Decimal = -Decimal;
        }
        // 解析度分秒值
        public void ParseDegreeCoordinate(string coord)
        {
            if (coord.EndsWith(FLAGS[(int)COORDINATE_FLAG.EAST].ToString()))
                Flag = COORDINATE_FLAG.EAST;
            else if (coord.EndsWith(FLAGS[(int)COORDINATE_FLAG.WEST].ToString()))
                Flag = COORDINATE_FLAG.WEST;
            else if (coord.EndsWith(FLAGS[(int)COORDINATE_FLAG.SOUTH].ToString()))
                Flag = COORDINATE_FLAG.SOUTH;
            else
                Flag = COORDINATE_FLAG.NORTH;

            // Splits on the degree character ToString writes and on ', ", d, m and s. "34d30m15sN"
            // gives four parts and sets all three fields. Three parts set degree and minute. Fewer
            // parts set degree only, leaving minute and second as they were.
            string[] dms = coord.Split(new char[] { (char)0x274B, '\'', '\"', 'd', 'm', 's' });

            this.Degree = int.Parse(dms[0]);
            if (dms.Length > 2)
            {
                this.Minute = int.Parse(dms[1]);
                if (dms.Length > 3)
                {
                    this.Second = int.Parse(dms[2]);
                }
            }
            CalculateDecimal();
        }

        public override string ToString()
        {
            return Degree + "" + (char)0x274B + "" + Minute + "'" + Second + "\"" + FLAGS[(int)Flag];
        }
    }

    public class Longtitude : BaseCoordinate
    {
        public override COORDINATE_FLAG Flag
        {
            get
            {
                return this.Decimal >= 0 ? COORDINATE_FLAG.EAST : COORDINATE_FLAG.WEST; ;
            }
            set
            {
                _flag = value;
            }
        }



    }

    public class Latitude : BaseCoordinate
    {
        public override COORDINATE_FLAG Flag
        {
            get
            {
                return this.Decimal >= 0 ? COORDINATE_FLAG.NORTH : COORDINATE_FLAG.SOUTH;
            }
            set
            {
                _flag = value;
            }
        }

        /// <summary>
        /// Clamps to -90..90 first, so "95" parses as 90 degrees N.
        /// </summary>
        public override void ParseDecimalCoordinate(string coor)
        {
            double c = double.Parse(coor, CultureInfo.InvariantCulture);
            if (c < -90)
                c = -90;
            else if (c > 90)
                c = 90;
            ParseDecimalCoordinate(c);
        }
    }
}
