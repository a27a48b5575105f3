// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System.Data;

namespace SharpMap.Data
{
    /// <summary>
    /// The result of a map query: one row per feature hit, nearest first.
    /// </summary>
    public class FeatureDataTable : DataTable
    {
        public int Count
        {
            get { return Rows.Count; }
        }

        public DataRow this[int index]
        {
            get { return Rows[index]; }
        }
    }
}
