using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FormsHost;
using Mapsui.Geometries;
using Xamarin.Forms;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalmeLia.Tests
{
    /// <summary>
    /// Starts the tracking server replacement once on 127.0.0.1 and the app in the phone stand-in.
    /// </summary>
    static class Harness
    {
        public static readonly string Server = StartServer();

        static string StartServer()
        {
            string server = "127.0.0.1:" + FreePort();
            TrackingServer.Server.Build(new[] { "--urls", "http://" + server }).StartAsync().Wait();
            return server;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Starts the app with these settings lines; gives the settings file.</summary>
        public static string Start(params string[] settings)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, settings);
            Phone.Start(file);
            return file;
        }

        /// <summary>Starts the app with a saved login and waits for the main map with its trackers.</summary>
        public static string LogIn()
        {
            string file = Start("User=demo", "Password=demo", "Server=" + Server);
            WaitFor("layer 2 : 2");
            return file;
        }

        public static string WaitFor(string text, int seconds = 10)
        {
            string screen = "";
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
                if ((screen = Phone.Do("show")).Contains(text))
                    return screen;
            throw new XunitException("no " + text + " on\n" + screen);
        }

        /// <summary>Blanks the labels of a page and tells whether its timer filled one again within two seconds.</summary>
        public static bool Refreshes(Page page)
        {
            var labels = new List<Label>();
            Phone.Main.Send(_ => labels.AddRange(Labels(page)), null);
            Phone.Main.Send(_ => labels.ForEach(label => label.Text = ""), null);
            Thread.Sleep(2000);
            bool refreshed = false;
            Phone.Main.Send(_ => refreshed = labels.Any(label => label.Text != ""), null);
            return refreshed;
        }

        static IEnumerable<Label> Labels(Element element)
        {
            return element.LogicalChildren.OfType<Label>().Concat(element.LogicalChildren.SelectMany(Labels));
        }

        /// <summary>Waits for the map to centre on a tracker: a view 1600 m wide.</summary>
        public static BoundingBox WaitForCentred()
        {
            var extent = Extent(Phone.Do("show"));
            for (int i = 0; i < 30 && Math.Abs(extent.Width - 1600) > 2; i++, Thread.Sleep(100))
                extent = Extent(Phone.Do("show"));
            Assert.Equal(1600, extent.Width, 2.0);
            return extent;
        }

        /// <summary>The extent of the map on the screen.</summary>
        public static BoundingBox Extent(string screen)
        {
            double[] n = screen.Split('\n').First(l => l.StartsWith("map ")).Substring(4).Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new BoundingBox(n[0], n[1], n[2], n[3]);
        }
    }
}
