// Stand-in for outside web services (tel.search.ch and echo112.com), which cannot be reached here:
// small local HTTP services on this machine that answer from the data they are given, in the formats
// that SearchCHPhoneProvider and Echo112PhoneProvider parse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace PhoneServices
{
    /// <summary>
    /// One HttpListener serving both services: /searchch/?was=PHONE&amp;key=KEY and /echo112/PHONE.
    /// </summary>
    public class PhoneServiceHost : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string apiKey;
        readonly XDocument directory;
        readonly IList<Location> locations;

        /// <param name="directory">A feed whose entry elements are the directory (type, name, firstname, city, zip, street, streetno, phone, extra).</param>
        /// <param name="locations">The last located position of each mobile phone.</param>
        public PhoneServiceHost(int port, string apiKey, XDocument directory, IList<Location> locations)
        {
            this.apiKey = apiKey;
            this.directory = directory;
            this.locations = locations;
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
        }

        public string Url { get; private set; }
        public string SearchChUrlScheme { get { return Url + "searchch/?was={0}&key={1}"; } }
        public string Echo112Url { get { return Url + "echo112/"; } }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Dispose()
        {
            listener.Close();
        }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try { ctx = listener.EndGetContext(ar); listener.BeginGetContext(OnRequest, null); }
            catch (Exception) { return; }
            string path = ctx.Request.Url.AbsolutePath;
            int status = 404; string body = "";
            if (path.StartsWith("/searchch/"))
                status = SearchCh(ctx.Request.QueryString["was"], ctx.Request.QueryString["key"], out body);
            else if (path.StartsWith("/echo112/"))
                status = Echo112(Uri.UnescapeDataString(path.Substring("/echo112/".Length)), out body);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static string Digits(string phone)
        {
            return new string((phone ?? "").Where(char.IsDigit).ToArray());
        }

        int SearchCh(string phone, string key, out string body)
        {
            body = "";
            if (key != apiKey)
                return 403;
            XNamespace ns = directory.Root.Name.Namespace;
            // Only directory entries whose phone digits exactly equal the digits of "was" come
            // back, so a name or street in "was" finds nothing. On tel.search.ch, "was" is a free
            // search term that can also match names, categories and other fields, not only phone
            // numbers.
            var result = new XElement(directory.Root.Name, directory.Root.Elements()
                .Where(e => e.Name.LocalName == "entry" && Digits((string)e.Element(ns + "phone")) == Digits(phone)));
            body = result.ToString();
            return 200;
        }

        int Echo112(string phone, out string body)
        {
            body = "";
            var loc = locations.FirstOrDefault(l => Digits(l.Phone) == Digits(phone));
            if (loc == null)
                return 404;
            int minutes = (int)(DateTime.Now - loc.LocatedAt).TotalMinutes;
            body = string.Format(CultureInfo.InvariantCulture, "[\"{0}\",1,\"located ({1} minutes)\",{2},{3},0,{4}]",
                loc.Phone, minutes, loc.Latitude, loc.Longitude, loc.AccuracyMeters);
            return 200;
        }

        /// <summary>
        /// Starts both services: PhoneServices.exe PORT APIKEY DIRECTORY.xml LOCATIONS.csv
        /// (each line of the csv: phone,latitude,longitude,accuracy in metres,located at).
        /// </summary>
        public static void Main(string[] args)
        {
            var locations = File.ReadAllLines(args[3]).Where(l => l.Trim() != "").Select(l => l.Split(',')).Select(p => new Location
            {
                Phone = p[0], Latitude = double.Parse(p[1], CultureInfo.InvariantCulture), Longitude = double.Parse(p[2], CultureInfo.InvariantCulture),
                AccuracyMeters = int.Parse(p[3]), LocatedAt = DateTime.Parse(p[4], CultureInfo.InvariantCulture)
            }).ToList();
            using (var host = new PhoneServiceHost(int.Parse(args[0]), args[1], XDocument.Load(args[2]), locations))
            {
                host.Start();
                Console.WriteLine("tel.search.ch stand-in: " + host.SearchChUrlScheme);
                Console.WriteLine("echo112 stand-in:       " + host.Echo112Url);
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
            }
        }
    }

    public class Location
    {
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int AccuracyMeters { get; set; }
        public DateTime LocatedAt { get; set; }
    }
}
