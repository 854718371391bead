/*
 * Runs the app against the local service replacement. Each test writes its own ContentConfig rows
 * through Row, with {base} standing for that service's prefix. Results show up only after Launch
 * returns, so they are polled with WaitFor and WaitUntil. The tests watch the saved address file,
 * the static ServiceURL read by reflection, the service log, Errors.txt and Users.txt, and the
 * player's bottom panel. Each row's content type, duration and URLs decide what that panel shows
 * and for how long.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using static WelriTec.Tests.AppRun;

namespace WelriTec.Tests
{
    /// <summary>The service address, error reports, the player's bottom panel and its app list, against the devotional service replacement.</summary>
    public class ServiceTests
    {
        /// <summary>
        /// The row's address differs from the one the constructor saved. Once the config is read,
        /// it replaces both the file and the static field, which Launch had reset to empty. The
        /// next call, made on opening the first track, then goes through the /v2/ path.
        /// </summary>
        [Fact]
        public void Launch_SavesAndUsesTheServiceAddressOfACurrentRow()
        {
            using (var app = new AppRun(Row(1, 1, webServiceUrl: "{base}v2/DevotionalServices.asmx")))
            {
                string moved = app.ServiceUrl.Replace("DevotionalServices.asmx", "v2/DevotionalServices.asmx");
                app.Launch().WaitUntil(() => Saved("drateRo.WelriTec") == moved);
                app.WaitUntil(() => (string)Static("ServiceURL") == moved);
                app.Do("item listView_HomeScreen 0");
                app.WaitUntil(() => app.ServiceLog.ToString().Contains("GetDevotionalContentConfig via /v2/DevotionalServices.asmx"));
            }
        }

        /// <summary>
        /// The second row's end date has passed, so only the first row is current. The 300 ms pause
        /// gives the expired row time to overwrite the address if it were used, yet both the file
        /// and the field keep the v3 address.
        /// </summary>
        [Fact]
        public void RowOutsideItsDateWindow_IsIgnored()
        {
            using (var app = new AppRun(Row(1, 1, webServiceUrl: "{base}v3/DevotionalServices.asmx"), Row(1, 1, toDate: "2021-01-01 00:00:00", webServiceUrl: "{base}old/DevotionalServices.asmx")))
            {
                string current = app.ServiceUrl.Replace("DevotionalServices.asmx", "v3/DevotionalServices.asmx");
                app.Launch().WaitUntil(() => Saved("drateRo.WelriTec") == current);
                Thread.Sleep(300);
                Assert.Equal(current, Saved("drateRo.WelriTec"));
                Assert.Equal(current, (string)Static("ServiceURL"));
            }
        }

        /// <summary>
        /// With the service stopped before launch, no config arrives. The address the constructor
        /// saved stays in the file and is loaded into the static field. The player's panel falls
        /// back to the four-row apps list, showing positions 0 and 1.
        /// </summary>
        [Fact]
        public void ServiceDown_KeepsTheCachedAddress_AndThePlayerShowsTheAppsList()
        {
            using (var app = new AppRun())
            {
                app.StopService();
                app.Launch().Do("item listView_HomeScreen 0");
                string screen = app.WaitFor(s => Line(s, "linearLayoutAllApps") == "linearLayoutAllApps LinearLayout");
                Assert.Equal("listView ListView rows=4 first=0 last=1", Line(screen, "listView"));
                Assert.Equal(app.ServiceUrl, Saved("drateRo.WelriTec"));
                Assert.Equal(app.ServiceUrl, (string)Static("ServiceURL"));
            }
        }

        /// <summary>
        /// An unparseable FromDate makes reading the config throw a FormatException. It is sent as
        /// an Errors.txt report headed by the user id the service hands out (1), with the app's
        /// name and package. Carriage returns are stripped so the header check holds for either
        /// line ending.
        /// </summary>
        [Fact]
        public void CaughtError_IsReportedWithTheUserIdFetchedOnce()
        {
            using (var app = new AppRun(Row(1, 1, fromDate: "not a date")))
            {
                app.Launch().WaitUntil(() => app.ServiceFile("Errors.txt").Contains("FormatException"));
                Assert.Equal("1", Saved("DevotionalUserID"));
                string report = app.ServiceFile("Errors.txt");
                Assert.StartsWith("UserID: 1\n", report.Replace("\r", ""));
                Assert.Contains("AppName: WelriTec", report);
                Assert.Contains("AppPkgName: drateRo.WelriTec", report);

                // A second launch adds a second report, so splitting on the header gives three
                // parts. Users.txt still holds one line, because the saved id is reused rather
                // than fetched again.
                app.Launch().WaitUntil(() => app.ServiceFile("Errors.txt").Split(new[] { "UserID: 1" }, System.StringSplitOptions.None).Length == 3);
                Assert.Single(File.ReadAllLines(Path.Combine(app.ServiceDir, "Users.txt")));
            }
        }

        /// <summary>
        /// The type 2 row shows the downloaded 320x100 image for 2 s, and tapping it opens the
        /// row's action page. The type 3 row then shows its page in the web view for 2 s. Once the
        /// rows are used up, the apps list appears at positions 0 to 1 and scrolls to 2 to 3 within
        /// 7 s.
        /// </summary>
        [Fact]
        public void PlayerBottomPanel_ShowsImageThenPageThenAutoScrollingAppsList()
        {
            using (var app = new AppRun(Row(2, 2, "{base}www/banner.png", "{base}www/page.html"), Row(3, 2, "{base}www/page.html")))
            {
                // {base} and ServiceUrl share the same prefix, so swapping the service file name
                // for www/ gives the folder the rows' URLs point into.
                string site = app.ServiceUrl.Replace("DevotionalServices.asmx", "www/");
                app.Launch().Do("item listView_HomeScreen 0");
                string screen = app.WaitFor(s => Line(s, "imageViewDetailDown") == "imageViewDetailDown ImageView image=bitmap 320x100");
                Assert.Equal("linearLayoutImageView LinearLayout", Line(screen, "linearLayoutImageView"));
                app.Do("tap imageViewDetailDown");
                Assert.Contains("intent VIEW " + site + "page.html", app.Output);

                screen = app.WaitFor(s => Line(s, "linearLayoutWebView") == "linearLayoutWebView LinearLayout");
                Assert.Equal("webView1 WebView url=" + site + "page.html javascript zoom", Line(screen, "webView1"));
                Assert.Equal("linearLayoutImageView LinearLayout gone", Line(screen, "linearLayoutImageView"));

                screen = app.WaitFor(s => Line(s, "linearLayoutAllApps") == "linearLayoutAllApps LinearLayout");
                Assert.Equal("listView ListView rows=4 first=0 last=1", Line(screen, "listView"));
                Assert.Equal("linearLayoutWebView LinearLayout gone", Line(screen, "linearLayoutWebView"));
                app.WaitFor(s => Line(s, "listView") == "listView ListView rows=4 first=2 last=3", 7);
            }
        }

        /// <summary>
        /// An unusable web address and a missing image each send the panel straight to the apps
        /// list within 4 s, with the web and image views gone. The 1.5 s wait outlasts the row's 1
        /// s duration.
        /// </summary>
        [Fact]
        public void PlayerBottomPanel_FallsBackToTheAppsList_OnABadAddressOrAFailedDownload()
        {
            foreach (var row in new[] { Row(3, 1, "not an address"), Row(2, 1, "{base}www/missing.png") })
            {
                using (var app = new AppRun(row))
                {
                    string screen = app.Launch().Do("item listView_HomeScreen 0").WaitFor(s => Line(s, "linearLayoutAllApps") == "linearLayoutAllApps LinearLayout", 4);
                    Assert.Equal("linearLayoutWebView LinearLayout gone", Line(screen, "linearLayoutWebView"));
                    Assert.Equal("linearLayoutImageView LinearLayout gone", Line(screen, "linearLayoutImageView"));
                    // The list is shown again once the row's time is over, with the same rows.
                    Assert.StartsWith("listView ListView rows=4 ", Line(app.Do("wait 1.5").Screen, "listView"));
                }
            }
        }

        [Fact]
        public void PlayerAppsList_ShownAgain_ScrollsOnTheNewShowingsTimerAlone()
        {
            // The list is shown at once for the bad address and again when the row's 3 s are over;
            // the first showing's timer would scroll it 5 s after that first showing.
            using (var app = new AppRun(Row(3, 3, "not an address")))
            {
                app.Launch().Do("item listView_HomeScreen 0").WaitFor(s => Line(s, "linearLayoutAllApps") == "linearLayoutAllApps LinearLayout");
                // The second showing comes at about 3 s, so its scroll is due near 8 s. At 6.5 s
                // the list still starts at position 0, which the first showing's timer would
                // already have changed.
                Assert.StartsWith("listView ListView rows=4 first=0 ", Line(app.Do("wait 6.5").Screen, "listView"));
            }
        }

        /// <summary>
        /// A type 0 row after the web page row shows nothing. Once the page hides, neither the apps
        /// list nor the image appears during the next 1.5 s.
        /// </summary>
        [Fact]
        public void PlayerBottomPanel_ContentTypeZero_LeavesItEmpty()
        {
            using (var app = new AppRun(Row(3, 1, "{base}www/page.html"), Row(0, 1)))
            {
                app.Launch().Do("item listView_HomeScreen 0");
                app.WaitFor(s => Line(s, "linearLayoutWebView") == "linearLayoutWebView LinearLayout");
                app.WaitFor(s => Line(s, "linearLayoutWebView") == "linearLayoutWebView LinearLayout gone");
                string screen = app.Do("wait 1.5").Screen;
                Assert.Equal("linearLayoutAllApps LinearLayout gone", Line(screen, "linearLayoutAllApps"));
                Assert.Equal("linearLayoutImageView LinearLayout gone", Line(screen, "linearLayoutImageView"));
            }
        }

        /// <summary>
        /// Tapping list positions 0 and 2 opens the store pages of those two apps. Only intent
        /// lines are compared, so other output doesn't matter.
        /// </summary>
        [Fact]
        public void PlayerAppsList_OpensTheStorePageOfTheApp()
        {
            using (var app = new AppRun())
            {
                app.Launch().Do("item listView_HomeScreen 0").WaitFor(s => Line(s, "linearLayoutAllApps") == "linearLayoutAllApps LinearLayout");
                app.Do("item listView 0", "item listView 2");
                Assert.Equal(new[] { "intent VIEW market://details?id=drateRo.Rosary", "intent VIEW market://details?id=drateRo.MalayalamHymns" },
                    app.Output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("intent")).ToArray());
            }
        }
    }
}
