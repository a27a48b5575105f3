// Stand-in for the voyage service: a small working replacement written from this program's calls.
// The web methods the program calls, their request and reply classes (the WSDL is reflected from
// them), and the answers, each computed from the request and the service's own table (Routing.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Services;
using System.Xml.Serialization;

namespace VoyageService
{
    [WebService(Namespace = Voyage.Ns)]
    public class Voyage
    {
        public const string Ns = "urn:voyage-service";

        /// <summary>
        /// Server codes; the program shows the message "SS_" + code.
        /// </summary>
        const string LicenceRefused = "10111";
        const string SessionMissing = "10116";
        const string BadRequest = "10301";

        /// <summary>
        /// The licence check: product, edition, MAC address and user are never granted a licence
        /// here, so every login is refused.
        /// </summary>
        [WebMethod]
        public AuthMsgVO doAuthorization(AuthReqVO vo)
        {
            AuthMsgVO msg = new AuthMsgVO();
            msg.succ = 0;
            msg.msg_code = LicenceRefused;
            return msg;
        }

        [WebMethod]
        public LogOutMsgVO doLogOut(LogOutReqVO vo)
        {
            LogOutMsgVO msg = new LogOutMsgVO();
            msg.succ = 1;
            return msg;
        }

        /// <summary>
        /// One leg per requested port. pointList items are "portId" or "portId|rpIds|locks" with
        /// locks "rpId=identity" joined by '.'; rp_id, orig_rp_id, rpgroup and leg name a routing
        /// point just chosen instead of another one.
        /// </summary>
        [WebMethod]
        public VoyageMsgVO reqVoyage(VoyageReqVO vo)
        {
            VoyageMsgVO msg = new VoyageMsgVO();
            msg.succSpecified = true;
            if (string.IsNullOrEmpty(vo.sessionid))
            {
                msg.msg = "No session: log in first.";
                msg.msg_code = SessionMissing;
                return msg;
            }
            string[] items = vo.pointList ?? new string[0];
            List<Node> ports = new List<Node>();
            List<List<string>> locks = new List<List<string>>();
            foreach (string item in items)
            {
                string[] parts = item.Split('|');
                Node port = Routing.Find(parts[0]);
                if (port == null || port.IsRoutingPoint)
                {
                    msg.msg = "Unknown port: " + parts[0];
                    msg.msg_code = BadRequest;
                    return msg;
                }
                ports.Add(port);
                List<string> legLocks = new List<string>();
                for (int i = 1; i < parts.Length; i++)
                {
                    foreach (string l in parts[i].Split('.'))
                    {
                        if (l.IndexOf('=') > 0)
                        {
                            legLocks.Add(l);
                        }
                    }
                }
                locks.Add(legLocks);
            }

            int leg;
            Node chosen = Routing.Find(vo.rp_id);
            if (chosen != null && chosen.IsRoutingPoint && int.TryParse(vo.leg, out leg) && leg > 0 && leg < ports.Count)
            {
                string identity = string.IsNullOrEmpty(vo.rpgroup) ? chosen.Group : vo.rpgroup.Split(';')[0];
                string lck = vo.rp_id + "=" + identity;
                List<string> legLocks = locks[leg];
                if (!legLocks.Contains(lck))
                {
                    int at = legLocks.FindIndex(l => l.StartsWith(vo.orig_rp_id + "=") || l.EndsWith("=" + identity));
                    if (at >= 0)
                    {
                        legLocks[at] = lck;
                    }
                    else
                    {
                        legLocks.Add(lck);
                    }
                }
            }

            List<LegVO> legs = new List<LegVO>();
            for (int i = 0; i < ports.Count; i++)
            {
                LegVO l = new LegVO();
                l.point_cd = ports[i].Id;
                l.rp_idStr = "";
                l.lck_rp_idStr = "";
                l.rp_groupList = new string[0];
                l.routeList = new RouteVO[0];
                if (i > 0)
                {
                    List<Node> via = new List<Node>();
                    List<string> used = new List<string>();
                    foreach (string lck in locks[i])
                    {
                        Node rp = Routing.Find(lck.Remove(lck.IndexOf('=')));
                        if (rp != null && rp.IsRoutingPoint)
                        {
                            via.Add(rp);
                            used.Add(lck);
                        }
                    }
                    Fill(l, Routing.Path(ports[i - 1], ports[i], via));
                    l.lck_rp_idStr = string.Join(".", used.ToArray());
                }
                legs.Add(l);
            }
            msg.succ = 1;
            msg.legList = legs.ToArray();
            return msg;
        }

        static void Fill(LegVO l, List<Node> path)
        {
            List<string> rps = new List<string>();
            List<string> groups = new List<string>();
            List<RouteVO> routes = new List<RouteVO>();
            for (int i = 0; i < path.Count; i++)
            {
                Node n = path[i];
                if (i > 0)
                {
                    Hop hop = Routing.Way(path[i - 1], n);
                    routes.Add(Route(hop.From.Id, hop.To.Id, hop.PointSet, hop.Distance));
                    l.distance += hop.Distance;
                }
                if (n.IsRoutingPoint && i > 0 && i < path.Count - 1)
                {
                    rps.Add(n.Id);
                    List<string> alts = Routing.Alternatives(n);
                    if (alts.Count > 0)
                    {
                        groups.Add(string.Format("{0}={1};{2}", n.Id, n.Group, string.Join("|", alts.ToArray())));
                    }
                }
            }
            l.distance = Math.Round(l.distance, 2);
            l.rp_idStr = string.Join(",", rps.ToArray());
            l.rp_groupList = groups.ToArray();
            l.routeList = routes.ToArray();
        }

        static RouteVO Route(string from, string to, string pointset, double distance)
        {
            RouteVO r = new RouteVO();
            r.from_cd = from;
            r.to_cd = to;
            r.pointset = pointset;
            r.distance = distance;
            return r;
        }

        /// <summary>
        /// A drawn route: coordinate_set "lon,lat|...", port_set "id|...", position_set the index of
        /// each port in the coordinates. One leg per port, measured from the port before.
        /// </summary>
        [WebMethod]
        public DistanceMsgVO reqDistanceInfo(DistanceReqVO vo)
        {
            DistanceMsgVO msg = new DistanceMsgVO();
            msg.succSpecified = true;
            if (string.IsNullOrEmpty(vo.sessionid))
            {
                msg.msg = "No session: log in first.";
                msg.msg_code = SessionMissing;
                return msg;
            }
            List<double[]> coords = new List<double[]>();
            string[] ids = (vo.port_set ?? "").Split('|');
            string[] positions = (vo.position_set ?? "").Split('|');
            List<LegVO> legs = new List<LegVO>();
            try
            {
                foreach (string c in (vo.coordinate_set ?? "").Split('|'))
                {
                    string[] xy = c.Split(',');
                    coords.Add(new double[] { double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture) });
                }
                if (ids.Length != positions.Length)
                {
                    throw new FormatException("port_set and position_set differ in length");
                }
                int prev = 0;
                for (int i = 0; i < ids.Length; i++)
                {
                    int pos = int.Parse(positions[i], CultureInfo.InvariantCulture);
                    if (pos < prev || pos >= coords.Count)
                    {
                        throw new FormatException("position out of order: " + pos);
                    }
                    LegVO l = new LegVO();
                    l.point_cd = ids[i];
                    l.rp_idStr = "";
                    l.lck_rp_idStr = "";
                    l.rp_groupList = new string[0];
                    l.routeList = new RouteVO[0];
                    if (i > 0)
                    {
                        List<double[]> way = coords.GetRange(prev, pos - prev + 1);
                        l.distance = Routing.Length(way);
                        l.routeList = new RouteVO[] { Route(ids[i - 1], ids[i], Routing.Format(way), l.distance) };
                    }
                    legs.Add(l);
                    prev = pos;
                }
            }
            catch (FormatException e)
            {
                msg.msg = e.Message;
                msg.msg_code = BadRequest;
                return msg;
            }
            msg.succ = 1;
            msg.legList = legs.ToArray();
            return msg;
        }
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class AuthReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string user_id;
        public string password;
        public string mac_addr;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class AuthMsgVO
    {
        public int succ;
        public string msg_code;
        public string sessionId;
        public int prompt_day;
        public int expire_days;
        public int limittimes;
        public string license_type_cd;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class LogOutReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string user_id;
        public string sessionid;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class LogOutMsgVO
    {
        public int succ;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class VoyageReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string sessionid;
        public string[] pointList;
        public string leg;
        public string rp_id;
        public string orig_rp_id;
        public string rpgroup;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class VoyageMsgVO
    {
        public int succ;
        [XmlIgnore]
        public bool succSpecified;
        public string msg;
        public string msg_code;
        public LegVO[] legList;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class DistanceReqVO
    {
        public string product_id;
        public string edition_id;
        public string locale;
        public string sessionid;
        public string coordinate_set;
        public string port_set;
        public string position_set;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class DistanceMsgVO
    {
        public int succ;
        [XmlIgnore]
        public bool succSpecified;
        public string msg;
        public string msg_code;
        public LegVO[] legList;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class LegVO
    {
        public string point_cd;
        public double distance;
        public string rp_idStr;
        public string lck_rp_idStr;
        public string[] rp_groupList;
        public RouteVO[] routeList;
    }

    [XmlType(Namespace = Voyage.Ns)]
    public class RouteVO
    {
        public double distance;
        public string from_cd;
        public string to_cd;
        public string pointset;
    }
}
