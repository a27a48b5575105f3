/*
 * Plain holder for one route: start and end point ids, distance, total distance and a point
 * string. Each is a get/set property with no checks, defaults or derived values.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    public class Route
    {
        private string _fromid;
        /// <summary>
        /// 起始点
        /// </summary>
        public string Fromid
        {
            get { return _fromid; }
            set { _fromid = value; }
        }
        private string _toid;
        /// <summary>
        /// 结束点
        /// </summary>
        public string Toid
        {
            get { return _toid; }
            set { _toid = value; }
        }
        /// <summary>
        /// 到达目的地经过的航线和
        /// </summary>
        private decimal _distance;

        public decimal Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }
        /// <summary>
        /// 总距离和
        /// </summary>
        private decimal _totalDistance;

        /// <summary>
        /// Nothing here links TotalDistance to Distance; callers set each one on its own.
        /// </summary>
        public decimal TotalDistance
        {
            get { return _totalDistance; }
            set { _totalDistance = value; }
        }
        /// <summary>
        /// 点位数据
        /// </summary>
        private string _points;

        /// <summary>
        /// Stored exactly as given, with no parsing.
        /// </summary>
        public string Points
        {
            get { return _points; }
            set { _points = value; }
        }
    }
}
