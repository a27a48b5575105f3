// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using NetTopologySuite.Features;
using SharpMap.Data.Providers;
using SharpMap.Geometries;
using Nts = NetTopologySuite.Geometries;

namespace SharpMap.Layers
{
    /// <summary>
    /// Builds the base map from shapefiles, read with NetTopologySuite.IO.Esri.Shapefile.
    /// </summary>
    public static class ShapeFilesLoader
    {
        /// <summary>
        /// Returns a new Map with one VectorLayer per existing shapefile, named and registered
        /// under its key (registry is created when null). Polygon layers come first, the one
        /// with the widest extent at the bottom, then line layers, then point layers.
        /// </summary>
        public static Map InitializeMap(Dictionary<string, string> nameToShapefile, ref Dictionary<string, ILayer> registry)
        {
            if (registry == null)
            {
                registry = new Dictionary<string, ILayer>();
            }
            Map map = new Map();
            if (nameToShapefile == null)
            {
                return map;
            }
            List<KeyValuePair<VectorLayer, double[]>> loaded = new List<KeyValuePair<VectorLayer, double[]>>();
            foreach (KeyValuePair<string, string> item in nameToShapefile)
            {
                if (!File.Exists(item.Value))
                {
                    continue;
                }
                Collection<Geometry> geos = new Collection<Geometry>();
                Nts.Envelope extent = new Nts.Envelope();
                int index = 0;
                foreach (Feature feature in NetTopologySuite.IO.Esri.Shapefile.ReadAllFeatures(item.Value))
                {
                    Geometry geo = Convert(feature, index++);
                    if (geo != null)
                    {
                        geos.Add(geo);
                        extent.ExpandToInclude(feature.Geometry.EnvelopeInternal);
                    }
                }
                ShapeFeature first = geos.FirstOrDefault() as ShapeFeature;
                int kind = first == null ? 2 : (first.IsPolygon ? 0 : 1);
                VectorLayer layer = new VectorLayer(item.Key);
                layer.DataSource = new GeometryProvider(geos);
                loaded.Add(new KeyValuePair<VectorLayer, double[]>(layer, new double[] { kind, -extent.Area }));
            }
            foreach (KeyValuePair<VectorLayer, double[]> item in loaded.OrderBy(l => l.Value[0]).ThenBy(l => l.Value[1]))
            {
                map.Layers.Add(item.Key);
                registry[item.Key.LayerName] = item.Key;
            }
            return map;
        }

        /// <summary>
        /// Polygons and lines become shapes with all their rings or parts; points become
        /// CustPoints named by the NAME attribute. Other geometries are skipped.
        /// </summary>
        private static Geometry Convert(IFeature feature, int index)
        {
            Nts.Geometry geometry = feature.Geometry;
            if (geometry == null || geometry.IsEmpty)
            {
                return null;
            }
            if (geometry is Nts.Point)
            {
                Nts.Coordinate c = geometry.Coordinate;
                return new CustPoint(c.X, c.Y, index.ToString(), Value(feature, "NAME") as string);
            }
            ShapeFeature shape = new ShapeFeature();
            shape.Values["ID"] = index.ToString();
            foreach (string name in feature.Attributes.GetNames())
            {
                shape.Values[name] = feature.Attributes[name];
            }
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                Nts.Geometry part = geometry.GetGeometryN(i);
                if (part is Nts.Polygon)
                {
                    Nts.Polygon polygon = (Nts.Polygon)part;
                    shape.IsPolygon = true;
                    shape.Parts.Add(Points(polygon.ExteriorRing));
                    foreach (Nts.LineString hole in polygon.InteriorRings)
                    {
                        shape.Parts.Add(Points(hole));
                    }
                }
                else if (part is Nts.LineString)
                {
                    shape.Parts.Add(Points((Nts.LineString)part));
                }
            }
            return shape.Parts.Count > 0 ? shape : null;
        }

        private static object Value(IFeature feature, string name)
        {
            foreach (string column in feature.Attributes.GetNames())
            {
                if (string.Equals(column, name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return feature.Attributes[column];
                }
            }
            return null;
        }

        private static Point[] Points(Nts.LineString line)
        {
            return line.Coordinates.Select(c => new Point(c.X, c.Y)).ToArray();
        }
    }
}
