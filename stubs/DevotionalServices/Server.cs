// Replacement of the devotional content web service (an ASMX SOAP service that cannot be had
// here): answers the app's three SOAP 1.1 document/literal calls on a loopback HttpListener
// prefix, and serves the files of its www/ folder. Its data folder holds ContentConfig.xml (read
// on each call), Users.txt (one registered user a line) and Errors.txt (the reported errors).
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DevotionalServices
{
    public class Server
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string ServiceNs = "http://tempuri.org/";
        static readonly string[] ConfigColumns = { "FromDate", "ToDate", "WebServiceURL", "ContentType", "Duration", "WebContentURL", "ActionURL" };

        readonly HttpListener listener = new HttpListener();
        readonly string dataDir;
        readonly TextWriter log;
        readonly object files = new object();

        public Server(string prefix, string dataDir, TextWriter log)
        {
            listener.Prefixes.Add(prefix);
            this.dataDir = dataDir;
            this.log = TextWriter.Synchronized(log);
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DevotionalServices.exe <prefix, e.g. http://localhost:8765/> <data folder>");
                Environment.Exit(2);
            }
            new Server(args[0], args[1], Console.Out).Start();
            Console.WriteLine("devotional service listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(x => Handle(context));
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                byte[] body;
                if (context.Request.HttpMethod == "GET")
                {
                    string file = Path.GetFullPath(Path.Combine(dataDir, context.Request.Url.AbsolutePath.TrimStart('/')));
                    if (!file.StartsWith(Path.GetFullPath(Path.Combine(dataDir, "www")) + Path.DirectorySeparatorChar) || !File.Exists(file))
                    {
                        response.StatusCode = 404;
                        response.Close();
                        return;
                    }
                    response.ContentType = file.EndsWith(".png") ? "image/png" : "text/html";
                    body = File.ReadAllBytes(file);
                }
                else
                {
                    var request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    var call = request.GetElementsByTagName("Body", SoapNs)[0].FirstChild;
                    Func<string, string> arg = name => call[name, ServiceNs]?.InnerText ?? "";
                    log.WriteLine(call.LocalName + " via " + context.Request.Url.AbsolutePath);
                    body = Envelope(call.LocalName, Call(call.LocalName, arg));
                    response.ContentType = "text/xml; charset=utf-8";
                }
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                log.WriteLine("service error: " + e.Message);
                // Any failure, including an unknown method, gets status 500 with an empty body. An
                // ASMX service sends a soap:Fault envelope instead, so the generated client sees a
                // WebException here rather than a SoapException.
                response.StatusCode = 500;
                response.Close();
            }
        }

        DataSet Call(string method, Func<string, string> arg)
        {
            switch (method)
            {
                case "GetDevotionalContentConfig":
                    return ContentConfig(arg("ProjectID"));
                case "GetUserID":
                    return RegisterUser(arg("PkgName"));
                case "ReportError":
                    string record = string.Join(Environment.NewLine, new[] { "UserID", "DateTime", "AppName", "AppPkgName", "ClassName", "MethodName", "SongID", "IsPlaying", "PlayAll", "Repeat", "RepeatAll", "BottomContent", "ErrorDetails" }.Select(name => name + ": " + arg(name)));
                    lock (files)
                        File.AppendAllText(Path.Combine(dataDir, "Errors.txt"), record + Environment.NewLine + Environment.NewLine);
                    log.WriteLine(record);
                    return null;
                default:
                    throw new InvalidOperationException("unknown method " + method);
            }
        }

        /// <summary>The ContentConfig.xml rows of the project, the columns as text.</summary>
        DataSet ContentConfig(string projectId)
        {
            var table = new DataTable("ContentConfig");
            foreach (var column in ConfigColumns)
                table.Columns.Add(column, typeof(string));
            foreach (var row in XDocument.Load(Path.Combine(dataDir, "ContentConfig.xml")).Root.Elements("Row").Where(r => (string)r.Element("ProjectID") == projectId))
                table.Rows.Add(ConfigColumns.Select(column => (object)(string)row.Element(column)).ToArray());
            var set = new DataSet();
            set.Tables.Add(table);
            return set;
        }

        /// <summary>Registers a new user of the package; the new id is the user's line number.</summary>
        DataSet RegisterUser(string packageName)
        {
            string users = Path.Combine(dataDir, "Users.txt");
            int id;
            lock (files)
            {
                id = (File.Exists(users) ? File.ReadAllLines(users).Length : 0) + 1;
                File.AppendAllText(users, id + "\t" + packageName + Environment.NewLine);
            }
            var table = new DataTable("User");
            table.Columns.Add("UserID", typeof(int));
            table.Rows.Add(id);
            var set = new DataSet();
            set.Tables.Add(table);
            return set;
        }

        /// <summary>The SOAP response as ASMX writes it: the DataSet, schema and diffgram, in the result element.</summary>
        static byte[] Envelope(string method, DataSet result)
        {
            var stream = new MemoryStream();
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteStartElement("soap", "Body", SoapNs);
                writer.WriteStartElement(method + "Response", ServiceNs);
                if (result != null)
                    new XmlSerializer(typeof(DataSet), new XmlRootAttribute(method + "Result") { Namespace = ServiceNs }).Serialize(writer, result);
                writer.WriteEndDocument();
            }
            return stream.ToArray();
        }
    }
}
