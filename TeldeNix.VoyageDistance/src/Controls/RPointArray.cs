using System;
using System.Collections.Generic;
using SharpMap.Geometries;

namespace TeldeNix.VoyageDistance.Controls
{
    public class RPointArray
    {
        private CustPoint _rPoint;
        private List<CustPoint> _array;

        public CustPoint RPoint
        {
            get { return _rPoint; }
            set { _rPoint = value; }
        }

        public List<CustPoint> Array
        {
            get { return _array; }
            set { _array = value; }
        }

        private Dictionary<string, string> _rpGroupMap = new Dictionary<string, string>();

        public Dictionary<string, string> RpGroupMap
        {
            get { return _rpGroupMap; }
            set { _rpGroupMap = value; }
        }

        /// <summary>
        /// Return R Point Group
        /// </summary>
        /// <param name="rp"></param>
        /// <returns></returns>
        public string FindRPGroup(string rp)
        {
            // Putting "|" around both sides forces the match to start and end at a separator:
            // "A1" matches "A1|A12" but "A" and "1" do not. The result is "key;RPoint.Id|group"
            // for the first matching key in dictionary order, or "" if none matches.
            Dictionary<string, string>.KeyCollection keys = RpGroupMap.Keys;
            string rpStr;
            rp = "|" + rp + "|";
            foreach (string key in keys)
            {
                rpStr = "|" + RpGroupMap[key] + "|";
                if (rpStr.IndexOf(rp) != -1)
                {
                    return string.Format("{1};{0}|{2}", RPoint.Id, key, RpGroupMap[key]);
                }
            }
            return "";
        }

    }
}
