/*
 * Turns both ends into radians and measures the central angle d between them with the haversine
 * formula. It then places evenly spaced fractions of d on the sphere by spherical linear
 * interpolation of unit vectors and converts each back to degrees. The caller's two end points are
 * added unchanged, and only the points in between are computed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TeldeNix.VoyageDistance.Utils
{
    /// <summary>
    /// Points along the great circle between two positions (x longitude, y latitude, in degrees),
    /// one about every degree of arc, both ends included.
    /// </summary>
    public class CircleLineUtil
    {
        public static List<PointF> getPoints(float x1, float y1, float x2, float y2)
        {
            List<PointF> points = new List<PointF>();
            double lon1 = x1 * Math.PI / 180, lat1 = y1 * Math.PI / 180;
            double lon2 = x2 * Math.PI / 180, lat2 = y2 * Math.PI / 180;
            double h = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2)
                + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin((lon2 - lon1) / 2), 2);
            // The clamp keeps rounding from pushing the root above 1, which would make Asin return
            // NaN.
            double d = 2 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
            // One step per started degree of arc. For example, (0,0) to (90,0) gives d = π/2, so n
            // = 90 and the result has 89 inner points plus both ends. Identical ends give d = 0,
            // so n = 1.
            int n = Math.Max(1, (int)Math.Ceiling(d * 180 / Math.PI));
            points.Add(new PointF(x1, y1));
            // With d = 0 the loop is skipped, since Sin(d) would be zero, so identical ends return
            // two equal points.
            for (int i = 1; i < n && d > 0; i++)
            {
                double f = (double)i / n;
                double a = Math.Sin((1 - f) * d) / Math.Sin(d);
                double b = Math.Sin(f * d) / Math.Sin(d);
                double x = a * Math.Cos(lat1) * Math.Cos(lon1) + b * Math.Cos(lat2) * Math.Cos(lon2);
                double y = a * Math.Cos(lat1) * Math.Sin(lon1) + b * Math.Cos(lat2) * Math.Sin(lon2);
                double z = a * Math.Sin(lat1) + b * Math.Sin(lat2);
                // Atan2 puts inner longitudes in the range -180 to 180, while the ends keep
                // whatever range the caller used.
                points.Add(new PointF((float)(Math.Atan2(y, x) * 180 / Math.PI),
                    (float)(Math.Atan2(z, Math.Sqrt(x * x + y * y)) * 180 / Math.PI)));
            }
            points.Add(new PointF(x2, y2));
            return points;
        }

        public static List<PointF> getPoints(PointF p1, PointF p2)
        {
            return getPoints(p1.X, p1.Y, p2.X, p2.Y);
        }
    }
}
