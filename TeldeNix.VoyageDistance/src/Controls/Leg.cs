/*
 * Holds one voyage leg: its start point, its distance, and alternative tracks, each an RPointArray
 * keyed by its RPoint's Id, plus a comma-separated SeqPoints string that orders them. The lookups
 * scan RPoints linearly and stop at the first track whose Id matches, so a duplicate id hides
 * later entries. Voyage is an indexed collection of legs kept in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SharpMap.Geometries;
using System.Collections.ObjectModel;

namespace TeldeNix.VoyageDistance.Controls
{
    public class Leg
    {
        private Collection<Route> _routes = new Collection<Route>();
        private List<RPointArray> _rPoints = new List<RPointArray>();
        private CustPoint _point;
        private decimal _distance;
        private string _seqPoints = "";
        /// <summary>
        /// 起点
        /// </summary>
        public CustPoint Point
        {
            get { return _point; }
            set { _point = value; }
        }

		/// <summary>
		/// 航段距离
		/// </summary>
		public decimal Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }
		/// <summary>
		/// 备用路线的航迹序列
		/// </summary>
        public Collection<Route> Routes
        {
            get { return _routes; }
            set { _routes = value; }
        }
		/// <summary>
		/// 备用路线的航迹序列数组
		/// </summary>
        public List<RPointArray> RPoints
        {
            get { return _rPoints; }
            set { _rPoints = value; }
        }
		/// <summary>
		/// 备用路线的航迹序列编号
		/// </summary>
        public string SeqPoints
        {
            get { return _seqPoints; }
            set { _seqPoints = value; }
        }
		/// <summary>
		/// 锁定的备用航路ID
		/// </summary>
        public string NewLockRPoint
        {
            get { return _newLockRPoint; }
            set { _newLockRPoint = value; }
        }
		private string _newLockRPoint = "";

		/// <summary>
		/// 是否包含指定的备用航迹
		/// </summary>
        public bool ContainRPoint(string id)
        {
            // Exact, case-sensitive comparison of the track Id.
            foreach (RPointArray item in RPoints)
            {
                if (item.RPoint.Id == id) return true;
            }
            return false;
        }

		/// <summary>
		/// 输出备用航迹的航迹点字符串
		/// </summary>
        public bool ContainRPoint(string id, out string rps)
        {
            // Joins the matching track's point ids with pipes: points A and B give "|A|B|", which
            // is trimmed to "A|B", and a track with no points gives an empty string.
            StringBuilder sb = new StringBuilder();
            sb.Append("|");
            foreach (RPointArray item in RPoints)
            {
                if (item.RPoint.Id == id)
                {
                    foreach (CustPoint point in item.Array)
                    {
                        sb.Append(point.Id).Append("|");
                    }
                    rps = sb.ToString().Trim('|');
                    return true;
                }
            }
            rps = "";
            return false;
        }

		/// <summary>
		/// 在指定的备用航迹中查找包含新点的航迹组
		/// </summary>
        public bool ContainRPoint(string id, string newid, out string rps)
        {
            foreach (RPointArray item in RPoints)
            {
                if (item.RPoint.Id == id)
                {
                    // The first track with the given id decides the result, and true is returned
                    // whatever FindRPGroup yields.
                    rps = item.FindRPGroup(newid);
                    return true;
                }
            }
            rps = "";
            return false;
        }
        
		/// <summary>
		/// 定位航迹，找到哪个相应的航迹
		/// </summary>
		/// <returns>RPointArray index</returns>
        public int IndexofRPoint(string id)
        {
            // Returns the position within RPoints, or -1, which callers must check before
            // indexing.
            for (int i = 0; i < RPoints.Count; i++)
            {
                if (RPoints[i].RPoint.Id == id)
                    return i;
            }
            return -1;
        }
		/// <summary>
		/// 定位航迹 在航段中的位置
		/// </summary>
		/// <returns>一个航段中的航迹索引</returns>
		public int IndexInSeqPoints(string id)
        {
            // Splits on commas with no trimming, so for SeqPoints "3,7,9" id "7" gives 1, while
            // "3, 7" would not match "7" because the element is " 7".
            string[] indexArray = SeqPoints.Split(',');
            for (int i = 0; i < indexArray.Length; i++)
            {
                if (indexArray[i] == id)
                    return i;
            }
            return -1;
        }
    }

    public class Voyage : Collection<Leg>
    {
    }
}
