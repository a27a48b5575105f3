// Stand-in for the voyage service: a small working replacement written from this program's calls.
// Serves on 127.0.0.1 (port from the command line, default 8731):
//   /client_conf.cfg   the 13 lines the program reads, its update and service addresses pointing here;
//   /update/...        files of the folder update/ beside this exe, when present;
//   /voyage?wsdl       the WSDL reflected from the Voyage class;
//   /voyage            the SOAP 1.1 calls, read and written with XmlSerializer over the Voyage classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Serialization;

namespace VoyageService
{
    class Program
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        static string _base;
        static readonly Dictionary<string, XmlSerializer> _serializers = new Dictionary<string, XmlSerializer>();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            _base = string.Format("http://127.0.0.1:{0}/", port);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(_base);
            listener.Start();
            Console.WriteLine("Voyage service stand-in listening on {0}", _base);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Handle(ctx);
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0} {1}: {2}", ctx.Request.HttpMethod, ctx.Request.Url, e);
                    try
                    {
                        Reply(ctx, 500, "text/plain", e.Message);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (path == "/client_conf.cfg")
            {
                Reply(ctx, 200, "text/plain", ClientConf());
            }
            else if (path.StartsWith("/update/"))
            {
                string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update");
                string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path.Substring(8))));
                if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    Reply(ctx, 200, "application/octet-stream", File.ReadAllBytes(file));
                }
                else
                {
                    Reply(ctx, 404, "text/plain", "Not found");
                }
            }
            else if (path == "/voyage" && ctx.Request.HttpMethod == "GET" && ctx.Request.Url.Query.ToLowerInvariant() == "?wsdl")
            {
                Reply(ctx, 200, "text/xml; charset=utf-8", Wsdl());
            }
            else if (path == "/voyage" && ctx.Request.HttpMethod == "POST")
            {
                Soap(ctx);
            }
            else
            {
                Reply(ctx, 404, "text/plain", "Not found");
            }
        }

        /// <summary>
        /// In order: update base URL, SOAP endpoint, home, register, login, apply for agent
        /// ({0} user, {1} password, {2} port id), apply for advert ({0}, {1}, {2} product), FAQ,
        /// download, port-page prefix, sales phone, sales e-mail, support e-mail.
        /// </summary>
        static string ClientConf()
        {
            string[] lines =
            {
                _base + "update",
                _base + "voyage",
                _base + "home",
                _base + "register",
                _base + "login",
                _base + "agent?user={0}&pwd={1}&port={2}",
                _base + "advert?user={0}&pwd={1}&product={2}",
                _base + "faq",
                _base + "download",
                _base + "port?id=",
                "-",
                "sales@voyage-service.invalid",
                "support@voyage-service.invalid",
            };
            return string.Join("\r\n", lines) + "\r\n";
        }

        static string Wsdl()
        {
            ServiceDescriptionReflector reflector = new ServiceDescriptionReflector();
            reflector.Reflect(typeof(Voyage), _base + "voyage");
            StringWriter sw = new Utf8Writer();
            reflector.ServiceDescriptions[0].Write(sw);
            return sw.ToString();
        }

        /// <summary>
        /// Document/literal, wrapped: Body holds the method element holding the one parameter;
        /// the answer is methodResponse holding methodResult.
        /// </summary>
        static void Soap(HttpListenerContext ctx)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ctx.Request.InputStream);
            XmlElement call = FirstChild(FirstChild(doc.DocumentElement));
            MethodInfo method = typeof(Voyage).GetMethod(call.LocalName);
            StringWriter sw = new Utf8Writer();
            XmlWriter w = XmlWriter.Create(sw);
            w.WriteStartElement("soap", "Envelope", SoapNs);
            w.WriteStartElement("soap", "Body", SoapNs);
            int status = 200;
            if (method == null || call.NamespaceURI != Voyage.Ns || !method.IsDefined(typeof(WebMethodAttribute), false))
            {
                status = 500;
                w.WriteStartElement("soap", "Fault", SoapNs);
                w.WriteElementString("faultcode", "soap:Client");
                w.WriteElementString("faultstring", "Unknown method " + call.Name);
                w.WriteElementString("detail", "");
                w.WriteEndElement();
            }
            else
            {
                ParameterInfo p = method.GetParameters()[0];
                XmlElement arg = FirstChild(call);
                object req = arg == null ? Activator.CreateInstance(p.ParameterType)
                    : Serializer(p.ParameterType, p.Name).Deserialize(new XmlNodeReader(arg));
                object answer = method.Invoke(new Voyage(), new object[] { req });
                w.WriteStartElement(method.Name + "Response", Voyage.Ns);
                Serializer(method.ReturnType, method.Name + "Result").Serialize(w, answer);
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
            w.Close();
            Reply(ctx, status, "text/xml; charset=utf-8", sw.ToString());
        }

        static XmlElement FirstChild(XmlNode n)
        {
            foreach (XmlNode c in n.ChildNodes)
            {
                if (c is XmlElement)
                {
                    return (XmlElement)c;
                }
            }
            return null;
        }

        static XmlSerializer Serializer(Type t, string element)
        {
            string key = t.FullName + " " + element;
            XmlSerializer s;
            if (!_serializers.TryGetValue(key, out s))
            {
                XmlRootAttribute root = new XmlRootAttribute(element);
                root.Namespace = Voyage.Ns;
                s = new XmlSerializer(t, root);
                _serializers.Add(key, s);
            }
            return s;
        }

        static void Reply(HttpListenerContext ctx, int status, string type, string text)
        {
            Reply(ctx, status, type, Encoding.UTF8.GetBytes(text));
        }

        static void Reply(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        class Utf8Writer : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}
