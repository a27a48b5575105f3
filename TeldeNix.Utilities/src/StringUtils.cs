/*
 * Static string helpers: coordinate text conversion through Coordinate, a one-argument format
 * wrapper and a numeric check.
 */
using System;

namespace TeldeNix.Utilities
{
    public class StringUtils
    {
        public static string AbsolutePath(string path)
        {
            ":".IndexOf(path);
            return null;
        }

        public static string DecimalToDegreeCoordinate(string dec)
        {
            return Coordinate.ParseDecimalPos(dec);
        }

        public static string DegreeCoordinate(string deg)
        {
            return Coordinate.ParseDecimalPos(deg);
        }

        public static string Format(string sf,string p)
        {
            return string.Format(sf, p);
        }

        public static bool IsNumber(string s)
        {
            decimal d;
            // Returns true when decimal.TryParse accepts the text in the current culture; null or
            // empty text gives false.
            return decimal.TryParse(s, out d);
        }
    }
}
