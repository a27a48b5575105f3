// Stand-in for the voyage service: a small working replacement written from this program's calls.
// The service's own table of ports and routing points (ids as in the program's conf/ports), the
// sea areas that join them, and the great-circle routing over that table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VoyageService
{
    /// <summary>
    /// A port or a routing point: its position and the sea areas it opens on. Two points that share
    /// an area are joined by a great-circle way. A routing point in a group can be swapped for the
    /// other members of that group.
    /// </summary>
    public class Node
    {
        public string Id;
        public double Lat;
        public double Lon;
        public string[] Areas;
        public string Group = "";
        public bool IsRoutingPoint;
    }

    /// <summary>
    /// One way between two points, as reported in a RouteVO.
    /// </summary>
    public class Hop
    {
        public Node From;
        public Node To;
        public string PointSet;
        public double Distance;
    }

    public static class Routing
    {
        // id, latitude DDMM, longitude DDDMM, sea areas[, group]
        static readonly string[] PortTable =
        {
            "NLRTM 5157N 00403E NSEA", "BEANR 5117N 00419E NSEA", "GBFXT 5157N 00119E NSEA",
            "DEHAM 5332N 00958E ELBE", "NOOSL 5954N 01044E SKAG", "SEGOT 5742N 01156E SKAG,KATT",
            "PLGDN 5424N 01840E BALT", "GBSOU 5054N 00124W CHAN", "FRLEH 4929N 00006E CHAN",
            "PTLIS 3842N 00910W EATL", "ESALG 3608N 00526W EATL,MED", "ESBCN 4121N 00210E MED",
            "ITGOA 4424N 00855E MED", "GRPIR 3756N 02338E AEGE", "TRIST 4058N 02841E MARM",
            "UAODS 4630N 03045E BLKS", "EGPSD 3115N 03218E EMED", "SAJED 2129N 03910E REDS",
            "AEJEA 2501N 05504E PGUL", "IRBND 2708N 05612E PGUL", "OMSLL 1656N 05400E ARAB",
            "PKKHI 2448N 06659E ARAB", "INNSA 1857N 07257E ARAB", "LKCMB 0657N 07951E CEYL",
            "BDCGP 2215N 09148E BENG", "MMRGN 1646N 09610E BENG", "MUPLU 2009S 05730E NIO,SIO",
            "NGLOS 0626N 00324E GGUI", "ZACPT 3355S 01826E SAFR", "MYPKG 0300N 10124E MALS",
            "SGSIN 0116N 10350E MALS,SCS,JAVA,GTHA", "THLCH 1305N 10053E GTHA",
            "VNSGN 1046N 10642E SCS", "IDJKT 0606S 10653E JAVA", "PHMNL 1435N 12058E SCS",
            "HKHKG 2217N 11410E SCS", "TWKHH 2237N 12016E SCS", "CNSHA 3114N 12129E ECS,YELS",
            "CNTAO 3604N 12019E YELS", "KRPUS 3506N 12902E ECS", "JPTYO 3537N 13947E TOKB",
            "AUSYD 3351S 15112E TASM", "AUMEL 3750S 14455E BASS,SAUS", "AUFRE 3203S 11545E SIO,SAUS",
            "AUDRW 1228S 13050E NAUS", "NZAKL 3651S 17446E TASM,SPAC", "USHNL 2118N 15752W NPAC,SPAC,EPAC",
            "USNYC 4040N 07402W WAPP,TATL,NATL", "USSAV 3205N 08105W WAPP,TATL", "USHOU 2944N 09516W GMEX",
            "MXVER 1912N 09608W GMEX", "JMKIN 1758N 07648W CARB", "CAHAL 4439N 06334W WAPP,TATL,NATL",
            "CASJF 4734N 05241W WAPP,NATL", "USLAX 3344N 11816W NPAC,SPAC,EPAC", "USSEA 4736N 12221W SALS",
            "CAVAN 4918N 12307W SALS", "BRSSZ 2358S 04618W SBRA", "ARBUE 3436S 05822W SBRA",
            "CLVAP 3302S 07137W WSAM", "PECLL 1203S 07709W WSAM",
        };

        static readonly string[] RoutingPointTable =
        {
            "RPELB 5400N 00815E NSEA,ELBE", "RPKIE 5418N 00940E ELBE,BALT G1", "RPSKW 5745N 00800E NSEA,SKAG",
            "RPSKA 5750N 01050E SKAG,KATT G1", "RPORE 5602N 01240E KATT,BALT",
            "RPDOV 5100N 00130E NSEA,CHAN G2", "RPPEN 5845N 00300W NSEA,NATL G2",
            "RPUSH 4830N 00530W CHAN,BISC,WAPP", "RPFIN 4300N 00940W BISC,EATL,WAPP",
            "RPGIB 3558N 00536W EATL,MED,TATL", "RPSIC 3720N 01110E MED,EMED", "RPMLS 3620N 02315E EMED,AEGE",
            "RPDAR 4000N 02610E AEGE,MARM", "RPBOS 4113N 02908E MARM,BLKS",
            "RPSUE 3035N 03220E EMED,REDS G3", "RPCGH 3440S 01820E SIO,SAFR,WAFR,GGUI,SATL,SBRA G3",
            "RPBAB 1235N 04320E REDS,ARAB,NIO", "RPHOR 2634N 05625E PGUL,ARAB", "RPCOM 0700N 07700E ARAB,CEYL",
            "RPDON 0540N 08035E CEYL,NIO,SIO,BENG",
            "RPMAL 0550N 09730E BENG,MALS G4", "RPSUN 0600S 10550E NIO,SIO,JAVA G4", "RPLOM 0845S 11545E SIO,WPAC,NAUS G4",
            "RPSIN 0112N 10405E MALS,SCS,JAVA,GTHA", "RPTWN 2430N 11930E SCS,ECS G5", "RPBSH 2100N 12100E SCS,ECS,NPAC,WPAC G5",
            "RPJEJ 3350N 12600E ECS,YELS", "RPOSU 3055N 13055E ECS,NPAC", "RPURA 3510N 13945E TOKB,NPAC",
            "RPTOR 1035S 14210E NAUS,CORL G6", "RPJOM 1115S 15208E CORL,WPAC G6",
            "RPCSC 2500S 15700E CORL,TASM,SPAC", "RPBSS 3930S 14730E TASM,BASS,SAUS",
            "RPCVD 1445N 01740W EATL,WAFR,SATL,TATL", "RPPAL 0415N 00745W WAFR,GGUI",
            "RPSRQ 0500S 03430W SATL,BRAZ,TATL", "RPFRI 2305S 04150W BRAZ,SBRA",
            "RPMAE 5225S 06815W SBRA,MAGS G7", "RPMAW 5240S 07450W MAGS,WSAM,HORN", "RPHRN 5615S 06715W SBRA,HORN G7",
            "RPPAN 0905N 07940W CARB,EPAC,SPAC G7", "RPPAR 0440S 08140W WSAM,EPAC",
            "RPWIN 2000N 07350W WAPP,TATL,CARB G8", "RPMON 1820N 06750W WAPP,TATL,CARB G8",
            "RPFLO 2420N 08100W WAPP,TATL,GMEX", "RPYUC 2150N 08550W GMEX,CARB", "RPJDF 4825N 12450W SALS,NPAC,EPAC",
        };

        public static readonly Dictionary<string, Node> Nodes = new Dictionary<string, Node>();
        static readonly List<Node> RoutingPoints = new List<Node>();

        static Routing()
        {
            foreach (string line in PortTable)
            {
                Add(line, false);
            }
            foreach (string line in RoutingPointTable)
            {
                RoutingPoints.Add(Add(line, true));
            }
        }

        static Node Add(string line, bool rp)
        {
            string[] f = line.Split(' ');
            Node n = new Node();
            n.Id = f[0];
            n.Lat = Degrees(f[1], 2);
            n.Lon = Degrees(f[2], 3);
            n.Areas = f[3].Split(',');
            if (f.Length > 4)
            {
                n.Group = f[4];
            }
            n.IsRoutingPoint = rp;
            Nodes.Add(n.Id, n);
            return n;
        }

        static double Degrees(string s, int degreeDigits)
        {
            double d = int.Parse(s.Substring(0, degreeDigits)) + int.Parse(s.Substring(degreeDigits, 2)) / 60.0;
            char h = s[s.Length - 1];
            return (h == 'S' || h == 'W') ? -d : d;
        }

        public static Node Find(string id)
        {
            Node n;
            return id != null && Nodes.TryGetValue(id, out n) ? n : null;
        }

        /// <summary>
        /// The other routing points that can stand in for rp.
        /// </summary>
        public static List<string> Alternatives(Node rp)
        {
            List<string> alts = new List<string>();
            foreach (Node n in RoutingPoints)
            {
                if (rp.Group != "" && n.Group == rp.Group && n != rp)
                {
                    alts.Add(n.Id);
                }
            }
            return alts;
        }

        static bool Joined(Node a, Node b)
        {
            foreach (string x in a.Areas)
            {
                if (Array.IndexOf(b.Areas, x) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The points from 'from' to 'to' through the given routing points in order, each stretch
        /// the shortest chain of great-circle ways that passes only routing points.
        /// </summary>
        public static List<Node> Path(Node from, Node to, List<Node> via)
        {
            List<Node> path = new List<Node>();
            path.Add(from);
            List<Node> stops = new List<Node>(via);
            stops.Add(to);
            foreach (Node stop in stops)
            {
                Node last = path[path.Count - 1];
                if (last == stop)
                {
                    continue;
                }
                path.AddRange(Shortest(last, stop));
            }
            return path;
        }

        /// <summary>
        /// Dijkstra over the routing points; the result leaves out 'from' and ends with 'to'.
        /// </summary>
        static List<Node> Shortest(Node from, Node to)
        {
            List<Node> open = new List<Node>(RoutingPoints);
            open.Remove(from);
            if (!open.Contains(to))
            {
                open.Add(to);
            }
            Dictionary<Node, double> dist = new Dictionary<Node, double>();
            Dictionary<Node, Node> prev = new Dictionary<Node, Node>();
            Node cur = from;
            dist[from] = 0;
            while (cur != to)
            {
                foreach (Node n in open)
                {
                    if (!Joined(cur, n))
                    {
                        continue;
                    }
                    double d = dist[cur] + Arc(cur.Lat, cur.Lon, n.Lat, n.Lon) * 60;
                    double old;
                    if (!dist.TryGetValue(n, out old) || d < old)
                    {
                        dist[n] = d;
                        prev[n] = cur;
                    }
                }
                Node next = null;
                foreach (Node n in open)
                {
                    if (dist.ContainsKey(n) && (next == null || dist[n] < dist[next]))
                    {
                        next = n;
                    }
                }
                if (next == null)
                {
                    throw new Exception(string.Format("No sea way from {0} to {1}", from.Id, to.Id));
                }
                open.Remove(next);
                cur = next;
            }
            List<Node> result = new List<Node>();
            for (Node n = to; n != from; n = prev[n])
            {
                result.Insert(0, n);
            }
            return result;
        }

        /// <summary>
        /// The great-circle way between two points, with a point every 3 degrees of arc or less
        /// (to 4 decimals, as reported). Longitudes stay within -180..180: a way over the date line
        /// ends at one edge and goes on from the other at the same latitude, where the program
        /// splits its lines (BaseVoyage.AutoLineSegment).
        /// </summary>
        public static Hop Way(Node a, Node b)
        {
            Hop hop = new Hop();
            hop.From = a;
            hop.To = b;
            int n = Math.Max(1, (int)Math.Ceiling(Arc(a.Lat, a.Lon, b.Lat, b.Lon) / 3));
            List<double[]> points = new List<double[]>();
            for (int i = 0; i <= n; i++)
            {
                double[] p = Between(a, b, (double)i / n);
                p[0] = Math.Round(p[0], 4);
                p[1] = Math.Round(p[1], 4);
                double[] last = i > 0 ? points[points.Count - 1] : null;
                if (last != null && Math.Abs(p[0] - last[0]) > 180)
                {
                    double edge = last[0] > 0 ? 180 : -180;
                    double y = Math.Round(last[1] + (p[1] - last[1]) * (edge - last[0]) / (p[0] + 2 * edge - last[0]), 4);
                    points.Add(new double[] { edge, y });
                    points.Add(new double[] { -edge, y });
                }
                points.Add(p);
            }
            hop.PointSet = Format(points);
            hop.Distance = Length(points);
            return hop;
        }

        public static string Format(List<double[]> points)
        {
            StringBuilder sb = new StringBuilder();
            foreach (double[] p in points)
            {
                if (sb.Length > 0)
                {
                    sb.Append('|');
                }
                sb.Append(p[0].ToString(CultureInfo.InvariantCulture)).Append(',')
                  .Append(p[1].ToString(CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Nautical miles along the points ({lon, lat}), one minute of great-circle arc each,
        /// rounded to hundredths.
        /// </summary>
        public static double Length(List<double[]> points)
        {
            double nm = 0;
            for (int i = 1; i < points.Count; i++)
            {
                nm += Arc(points[i - 1][1], points[i - 1][0], points[i][1], points[i][0]) * 60;
            }
            return Math.Round(nm, 2);
        }

        /// <summary>
        /// Central angle in degrees.
        /// </summary>
        static double Arc(double lat1, double lon1, double lat2, double lon2)
        {
            double[] a = Vector(lat1, lon1);
            double[] b = Vector(lat2, lon2);
            double cx = a[1] * b[2] - a[2] * b[1];
            double cy = a[2] * b[0] - a[0] * b[2];
            double cz = a[0] * b[1] - a[1] * b[0];
            double dot = a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
            return Math.Atan2(Math.Sqrt(cx * cx + cy * cy + cz * cz), dot) * 180 / Math.PI;
        }

        static double[] Vector(double lat, double lon)
        {
            double la = lat * Math.PI / 180;
            double lo = lon * Math.PI / 180;
            return new double[] { Math.Cos(la) * Math.Cos(lo), Math.Cos(la) * Math.Sin(lo), Math.Sin(la) };
        }

        /// <summary>
        /// The point at fraction t of the great circle from a to b, as {lon, lat}.
        /// </summary>
        static double[] Between(Node a, Node b, double t)
        {
            double[] u = Vector(a.Lat, a.Lon);
            double[] v = Vector(b.Lat, b.Lon);
            double w = Arc(a.Lat, a.Lon, b.Lat, b.Lon) * Math.PI / 180;
            double s1 = 1 - t;
            double s2 = t;
            if (w > 1e-9)
            {
                s1 = Math.Sin((1 - t) * w) / Math.Sin(w);
                s2 = Math.Sin(t * w) / Math.Sin(w);
            }
            double x = s1 * u[0] + s2 * v[0];
            double y = s1 * u[1] + s2 * v[1];
            double z = s1 * u[2] + s2 * v[2];
            return new double[] { Math.Atan2(y, x) * 180 / Math.PI, Math.Atan2(z, Math.Sqrt(x * x + y * y)) * 180 / Math.PI };
        }
    }
}
