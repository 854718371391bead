using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using AndroidStandIn;
using DevotionalServices;
using DrateRo.WelriTec;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelriTec.Tests
{
    /// <summary>
    /// The app as a user meets it on the stand-in device: a fresh install (its files and static
    /// state cleared), served by a devotional service replacement on a free loopback port whose
    /// address the app has saved, and driven by the device's typed commands.
    /// </summary>
    sealed class AppRun : IDisposable
    {
        static readonly string Personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        static readonly Type Helper = typeof(MainActivity).Assembly.GetType("DrateRo.WelriTec.DevotionalHelperClass");
        readonly StringWriter output = new StringWriter();
        readonly Server server;
        public readonly string ServiceDir = Path.Combine(Path.GetTempPath(), "welritec-service-" + Guid.NewGuid().ToString("N"));
        public readonly string ServiceUrl;
        public readonly StringWriter ServiceLog = new StringWriter();
        public Device Device;

        /// <param name="rows">ContentConfig rows, made by <see cref="Row"/>; "{base}" stands for the service's address.</param>
        public AppRun(params string[] rows)
        {
            Directory.CreateDirectory(Personal);
            foreach (var file in new[] { "ThemeID", "DevotionalUserID", "drateRo.WelriTec" })
                File.Delete(Path.Combine(Personal, file));
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            ServiceUrl = prefix + "DevotionalServices.asmx";
            Directory.CreateDirectory(Path.Combine(ServiceDir, "www"));
            foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www")))
                File.Copy(file, Path.Combine(ServiceDir, "www", Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(ServiceDir, "ContentConfig.xml"), ("<ContentConfig>" + string.Concat(rows) + "</ContentConfig>").Replace("{base}", prefix));
            Save("drateRo.WelriTec", ServiceUrl);
            server = new Server(prefix, ServiceDir, ServiceLog);
            server.Start();
        }

        public static string Row(int contentType, int duration, string webContentUrl = "", string actionUrl = "", string fromDate = "2020-01-01 00:00:00", string toDate = "2099-12-31 23:59:59", string webServiceUrl = "{base}DevotionalServices.asmx")
        {
            return "<Row><ProjectID>7</ProjectID><FromDate>" + fromDate + "</FromDate><ToDate>" + toDate + "</ToDate><WebServiceURL>" + webServiceUrl + "</WebServiceURL><ContentType>" + contentType
                + "</ContentType><Duration>" + duration + "</Duration><WebContentURL>" + webContentUrl + "</WebContentURL><ActionURL>" + actionUrl + "</ActionURL></Row>";
        }

        public static void Save(string file, string text)
        {
            File.WriteAllText(Path.Combine(Personal, file), text);
        }

        public static string Saved(string file)
        {
            string path = Path.Combine(Personal, file);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public static object Static(string field)
        {
            return Helper.GetField(field).GetValue(null);
        }

        /// <summary>
        /// Starts the app as the launcher does, in a new process as far as the app's static state
        /// goes; a restart keeps the files. <paramref name="prepare"/> may change the device first.
        /// </summary>
        public AppRun Launch(Action<Device> prepare = null)
        {
            Quit();
            Helper.GetField("USERID").SetValue(null, "");
            Helper.GetField("ServiceURL").SetValue(null, "");
            Helper.GetField("Theme").SetValue(null, 2);
            Device = new Device(typeof(MainActivity).Assembly, output);
            prepare?.Invoke(Device);
            Device.Launch();
            return this;
        }

        public void StopService()
        {
            server.Stop();
        }

        /// <summary>What the device printed besides screens: intents, interstitials, crashes.</summary>
        public string Output => output.ToString();

        public string Screen => Device.Screen();

        public AppRun Do(params string[] commands)
        {
            foreach (var command in commands)
                Device.Execute(command);
            return this;
        }

        /// <summary>Polls the screen until the condition holds, or fails after the timeout.</summary>
        public string WaitFor(Func<string, bool> condition, double seconds = 10)
        {
            string screen = null;
            WaitUntil(() => condition(screen = Screen), seconds, () => "screen was:\n" + screen);
            return screen;
        }

        public void WaitUntil(Func<bool> condition, double seconds = 10, Func<string> describe = null)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out; " + (describe?.Invoke() ?? "service log:\n" + ServiceLog + "\ndevice output:\n" + Output));
                Thread.Sleep(100);
            }
        }

        public string ServiceFile(string name)
        {
            string path = Path.Combine(ServiceDir, name);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>The screen print's line of the first view with that id.</summary>
        public static string Line(string screen, string id)
        {
            return screen.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(id + " "))?.Trim();
        }

        public static string Activity(string screen)
        {
            return Regex.Match(screen, "== (\\w+) ==").Groups[1].Value;
        }

        /// <summary>The media player line: file, playing, position in ms.</summary>
        public static (string file, bool playing, int position) Player(string screen)
        {
            var m = Regex.Match(screen, @"player (\S+) (playing|paused) (\d+)/");
            return (m.Groups[1].Value, m.Groups[2].Value == "playing", int.Parse(m.Groups[3].Value));
        }

        /// <summary>Ends the app and lets its service calls in flight finish, before a next run resets its state.</summary>
        void Quit()
        {
            if (Device == null)
                return;
            Device.Quit();
            int length;
            do
            {
                length = ServiceLog.ToString().Length;
                Thread.Sleep(500);
            }
            while (ServiceLog.ToString().Length != length);
        }

        public void Dispose()
        {
            Quit();
            server.Stop();
        }
    }
}
