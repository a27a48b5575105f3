/*
 * Parses coordinate text into PointF values and measures great-circle distances in kilometres,
 * treating X as longitude and Y as latitude in degrees. The list parser splits on a point
 * separator and reuses the single-point parser. The list distance method passes each pair of
 * consecutive points through the two-point formula.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace TeldeNix.Utilities
{
    /// <summary>
    /// 本工具类提供点的解析和距离计算等地理相关功能
    /// </summary>
    public class PointUtil
    {
        #region 字符串解析
        /// <summary>
        /// 将字符串解析为点
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="sep">分隔符</param>
        /// <returns>点</returns>
        public static PointF Parse(string str, char sep)
        {
            // Text with no separator yields PointF.Empty instead of an error; numbers that cannot
            // be parsed still throw.
            if (string.IsNullOrEmpty(str) || str.IndexOf(sep) < 0)
                return PointF.Empty;
            string[] xy = str.Split(sep);
            // Only the first two parts are read, with invariant culture, so "1.5,2" means (1.5, 2)
            // under any locale.
            return new PointF(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// 将字符串解析为点集
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="sepPoint">分隔符1</param>
        /// <param name="sepXY">分隔符2</param>
        /// <returns>点集</returns>
        public static List<PointF> Parse(string str, char sepPoint, char sepXY)
        {
            // A single point with no point separator, such as "1,2", returns null rather than a
            // one-item list.
            if (string.IsNullOrEmpty(str) || str.IndexOf(sepPoint) < 0)
                return null;
            string[] ss = str.Split(sepPoint);
            List<PointF> points = new List<PointF>();
            foreach (string s in ss)
            {
                PointF p = Parse(s, sepXY);
                // Empty segments from a trailing separator are dropped here. So is a point at
                // exactly (0, 0), since it equals PointF.Empty.
                if (!p.IsEmpty)
                    points.Add(p);
            }
            return points;
        }
        /// <summary>
        /// 将字符串解析为点集
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>点集</returns>
        public static List<PointF> Parse(string str)
        {
            return Parse(str, ';', ',');
        }
        #endregion
        #region 距离计算，简单算法
        /// <summary>
        /// 计算距离
        /// </summary>
        /// <param name="from">路径起点</param>
        /// <param name="to">路径终点</param>
        /// <returns>距离长度，单位KM</returns>
        public static double CalcDistance(PointF from, PointF to)
        {
            return CalcDistance(from.X, from.Y, to.X, to.Y);
        }
        /// <summary>
        /// 计算距离
        /// </summary>
        /// <param name="fromX">路径起点的经度</param>
        /// <param name="fromY">路径起点的纬度</param>
        /// <param name="toX">路径终点的经度</param>
        /// <param name="toY">路径终点的纬度</param>
        /// <returns>距离长度，单位KM</returns>
        public static double CalcDistance(double fromX, double fromY, double toX, double toY)
        {
            // Two points on the ±180 meridian at the same latitude are the same place, so the
            // distance is returned as 0 directly.
            if (Math.Abs(fromX) == Math.Abs(toX) && Math.Abs(fromX) == 180 && fromY == toY)
                return 0;
            double R = 6371;
            double sfromX = fromX / 180 * Math.PI;
            double sfromY = fromY / 180 * Math.PI;
            double stoX = toX / 180 * Math.PI;
            double stoY = toY / 180 * Math.PI;
            // This is the spherical law of cosines. For (0, 0) to (90, 0) it gives 0 +
            // 1·1·cos(90°) = 0, and acos(0)·6371 ≈ 10007.5 km.
            double cosValue = ((Math.Sin(sfromY)) * (Math.Sin(stoY))) + ((Math.Cos(sfromY)) * (Math.Cos(stoY)) * (Math.Cos(stoX - sfromX)));
            // Rounding can push the value just past ±1, where Math.Acos would return NaN.
            if (cosValue > 1)
                cosValue = 1;
            else if (cosValue < -1)
                cosValue = -1;
            return Math.Acos(cosValue) * R;
        }
        /// <summary>
        /// 计算距离
        /// </summary>
        /// <param name="pnts">路径点集</param>
        /// <returns>距离长度，单位KM</returns>
        public static List<double> CalcDistance(List<PointF> pnts)
        {
            // Index 0 holds the total and each later index holds the leg ending at that point.
            // Three points with legs of 5 and 7 km give [12, 5, 7]. Null, or a list with fewer
            // than two points, gives [0].
            List<double> lst = new List<double>();
            if (pnts == null)
            {
                lst.Add(0);
                return lst;
            }
            double dis = 0;
            lst.Add(dis);
            for (int i = 1; i < pnts.Count; i++)
            {
                double d = CalcDistance(pnts[i - 1], pnts[i]);
                dis += d;
                lst.Add(d);
            }

            lst[0] = dis;
            return lst;
        }
        #endregion
    }
}
