// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System.Collections.Generic;
using System.Drawing;

namespace SharpMap.Rendering
{
    public static class LabelCollisionDetection
    {
        /// <summary>
        /// Removes from the list the labels (text and image box) that are not to be drawn.
        /// </summary>
        public delegate void LabelFilterMethod(List<KeyValuePair<string, RectangleF>> labels);

        /// <summary>
        /// Keeps labels in order and drops each one whose box overlaps a label already kept.
        /// </summary>
        public static void ThoroughCollisionDetection(List<KeyValuePair<string, RectangleF>> labels)
        {
            List<KeyValuePair<string, RectangleF>> kept = new List<KeyValuePair<string, RectangleF>>();
            foreach (KeyValuePair<string, RectangleF> label in labels)
            {
                bool overlaps = false;
                foreach (KeyValuePair<string, RectangleF> other in kept)
                {
                    if (other.Value.IntersectsWith(label.Value))
                    {
                        overlaps = true;
                        break;
                    }
                }
                if (!overlaps)
                {
                    kept.Add(label);
                }
            }
            labels.Clear();
            labels.AddRange(kept);
        }
    }
}
