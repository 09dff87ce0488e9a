// Replacement for the tracking server that can't be had: answers the app's requests from server-data.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace TrackingServer
{
    public class Server
    {
        readonly XElement m_Data;
        /// <summary>Unix seconds at the start; the data's point times are relative to it.</summary>
        readonly long m_Start = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public Server(XElement data)
        {
            m_Data = data;
        }

        static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>The web application answering GET /{Method} on the URLs that --urls gives.</summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var server = new Server(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "server-data.xml")).Root);
            app.MapGet("/{method}", (string method, HttpRequest request) =>
                Results.Content(server.Answer(method, request.Query).ToString(), "text/xml"));
            return app;
        }

        public XElement Answer(string method, IQueryCollection query)
        {
            if (!m_Data.Elements("account").Any(a => (string)a.Attribute("user") == query["user"] && (string)a.Attribute("password") == query["pwd"]))
                return new XElement("error", "Invalid user or password");
            try
            {
                switch (method)
                {
                    case "GetProfile":
                        return new XElement("profile",
                            m_Data.Elements("tracker").Select(t => new XElement(t.Name, t.Attributes(), t.Elements("trend"))),
                            m_Data.Elements("icon"), m_Data.Elements("zone"), m_Data.Elements("layer"));
                    case "GetCurPos":
                        return new XElement("positions", m_Data.Elements("tracker").Select(CurPos).Where(p => p != null));
                    case "GetHistory":
                        XElement tracker = m_Data.Elements("tracker").First(t => (string)t.Attribute("id") == query["tracker"]);
                        return new XElement("history", new XAttribute("tracker", query["tracker"].ToString()),
                            Points(tracker, Number(query, "from"), Number(query, "till")).Select(p => Pos(tracker, p, null)));
                    case "XMLReverseGeocode":
                        double lat = Number(query, "lat"), lng = Number(query, "lng");
                        XElement place = m_Data.Elements("place").Where(p => Distance(p, lat, lng) < 5000).OrderBy(p => Distance(p, lat, lng)).FirstOrDefault();
                        return new XElement("address", place?.Value ?? "");
                    default:
                        return new XElement("error", "Unknown method " + method);
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentNullException)
            {
                return new XElement("error", "Bad parameter");
            }
        }

        static double Number(IQueryCollection query, string name)
        {
            return double.Parse(query[name], CultureInfo.InvariantCulture);
        }

        long Time(XElement point)
        {
            return m_Start + (long)point.Attribute("t");
        }

        /// <summary>The points recorded in [from, till), by time; the data's later points are not recorded yet.</summary>
        IEnumerable<XElement> Points(XElement tracker, double from, double till)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return tracker.Elements("p").Where(p => Time(p) >= from && Time(p) < till && Time(p) <= now).OrderBy(Time);
        }

        /// <summary>The tracker's latest point at or before now, online when under 10 minutes old.</summary>
        XElement CurPos(XElement tracker)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            XElement point = Points(tracker, 0, double.MaxValue).LastOrDefault();
            return point == null ? null : Pos(tracker, point, now - Time(point) < 600);
        }

        XElement Pos(XElement tracker, XElement point, bool? online)
        {
            var pos = new XElement("pos", new XAttribute("tracker", (string)tracker.Attribute("id")), new XAttribute("time", Time(point)),
                point.Attribute("lat"), point.Attribute("lng"), point.Attribute("alt"), point.Attribute("speed"));
            if (online == null)
                return pos;
            pos.Add(new XAttribute("online", online));
            string[] values = ((string)point.Attribute("v")).Split(' ');
            pos.Add(tracker.Elements("trend").Select((t, i) => new XElement("trend", t.Attribute("id"), new XAttribute("value", values[i]))));
            return pos;
        }

        /// <summary>Metres, near enough for places a few kilometres apart.</summary>
        static double Distance(XElement place, double lat, double lng)
        {
            double dy = ((double)place.Attribute("lat") - lat) * 111200, dx = ((double)place.Attribute("lng") - lng) * 111200 * Math.Cos(lat * Math.PI / 180);
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
