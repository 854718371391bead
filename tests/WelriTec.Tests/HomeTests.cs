using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static WelriTec.Tests.AppRun;

namespace WelriTec.Tests
{
    /// <summary>The home screen: its list, the theme, opening tracks, HTML items and app rows, and back.</summary>
    public class HomeTests
    {
        /// <summary>
        /// Collects, in screen order, the text of each gone sub-heading that is all digits.
        /// Sub-headings that are visible or hold other text don't match, so the result can be
        /// shorter than the list.
        /// </summary>
        static string[] RowIds(string screen)
        {
            return Regex.Matches(screen, "textViewSubHeading TextView gone text=\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>
        /// A fresh install shows these twelve rows in this fixed order. The first printed type
        /// image is the first row's small image, padded 25 on the left and right. One banner
        /// request is made at launch.
        /// </summary>
        [Fact]
        public void Launch_ShowsHeadingAndListInOrder_AndRequestsBanner()
        {
            using (var app = new AppRun().Launch())
            {
                string screen = app.Screen;
                Assert.Equal("MainActivity", Activity(screen));
                Assert.Contains("text=\"WelriTec\"", Line(screen, "textView_Heading"));
                Assert.Equal(new[] { "1", "2", "3", "102", "103", "201", "202", "203", "700", "701", "301", "300" }, RowIds(screen));
                Assert.Equal("imageViewType ImageView padding=25,0,25,0 image=@Track1Small", Line(screen, "imageViewType"));
                Assert.Equal("adView AdView requests=1", Line(screen, "adView"));
            }
        }

        /// <summary>
        /// The first banner request comes at launch. Waiting up to 8 s for the second leaves slack
        /// over the five-second refresh.
        /// </summary>
        [Fact]
        public void Banner_IsRefreshedAfterFiveSeconds()
        {
            using (var app = new AppRun().Launch())
                app.WaitFor(s => Line(s, "adView") == "adView AdView requests=2", 8);
        }

        /// <summary>
        /// The prepare callback runs before Device.Launch, so both strings are already gone when
        /// the list is built. Rows 2 and 700 drop out and the other ten keep their order.
        /// </summary>
        [Fact]
        public void MissingStringResource_SkipsOnlyThatRow()
        {
            using (var app = new AppRun().Launch(device =>
            {
                device.Resources.Strings.Remove(device.Resources.GetIdentifier("ImageFileSmall2", "string", null));
                device.Resources.Strings.Remove(device.Resources.GetIdentifier("AppCaption700", "string", null));
            }))
                Assert.Equal(new[] { "1", "3", "102", "103", "201", "202", "203", "701", "301", "300" }, RowIds(app.Screen));
        }

        /// <summary>
        /// ThemeID is written as 2 on a fresh install, because the constructor deleted the file.
        /// Each tap on the heading flips the saved value between 2 and 1 and restyles the layouts
        /// and headings at once.
        /// </summary>
        [Fact]
        public void TappingHeading_TogglesThemeSavesItAndRestyles()
        {
            using (var app = new AppRun().Launch())
            {
                Assert.Equal("2", Saved("ThemeID"));
                string dark = app.Screen;
                Assert.Equal("mainLayout LinearLayout background=bitmap 16x16", Line(dark, "mainLayout"));
                Assert.Contains("background=@TitleBackground1 text=\"WelriTec\" color=#FFFFFFFF shadow=30,0,0,#FF000000", Line(dark, "textView_Heading"));
                Assert.Equal("linearLayoutMain LinearLayout background=#00000000", Line(dark, "linearLayoutMain"));

                string light = app.Do("tap textView_Heading").Screen;
                Assert.Equal("1", Saved("ThemeID"));
                Assert.Equal("mainLayout LinearLayout background=#FFFFFFFF", Line(light, "mainLayout"));
                Assert.Contains("background=@android:17301683 text=\"WelriTec\" color=#FF2B2B2B shadow=0,0,0,#00000000", Line(light, "textView_Heading"));
                Assert.Equal("linearLayoutMain LinearLayout background=@android:17301683", Line(light, "linearLayoutMain"));
                Assert.Contains("color=#FF2B2B2B", Line(light, "textViewHeading"));

                // Launch resets the static Theme to 2, so seeing the light colour after a relaunch
                // shows the theme is read back from the saved file.
                Assert.Contains("color=#FF2B2B2B", Line(app.Launch().Screen, "textView_Heading"));
                app.Do("tap textView_Heading");
                Assert.Equal("2", Saved("ThemeID"));
                Assert.Equal("mainLayout LinearLayout background=bitmap 16x16", Line(app.Screen, "mainLayout"));
            }
        }

        /// <summary>
        /// Save must come after the constructor, which deletes ThemeID, and before Launch. With 7
        /// stored, no backgrounds or colours are set but the list still fills, and the toggle then
        /// stores 2.
        /// </summary>
        [Fact]
        public void UnknownStoredTheme_LeavesTheLookAlone_AndTheToggleGoesToTheme2()
        {
            using (var app = new AppRun())
            {
                Save("ThemeID", "7");
                string screen = app.Launch().Screen;
                Assert.Equal("mainLayout LinearLayout", Line(screen, "mainLayout"));
                Assert.Equal("textView_Heading TextView text=\"WelriTec\" typeface=TimmanaRegular.ttf", Line(screen, "textView_Heading"));
                Assert.Equal("linearLayoutMain LinearLayout", Line(screen, "linearLayoutMain"));
                Assert.Equal(12, RowIds(screen).Length);
                app.Do("tap textView_Heading");
                Assert.Equal("2", Saved("ThemeID"));
            }
        }

        /// <summary>
        /// Position 1 is the row with id 2. It opens DetailActivity on the second track, showing
        /// its title, its large image and its sound file.
        /// </summary>
        [Fact]
        public void OpeningATrack_ShowsItsPlayer()
        {
            using (var app = new AppRun().Launch().Do("item listView_HomeScreen 1"))
            {
                string screen = app.Screen;
                Assert.Equal("DetailActivity", Activity(screen));
                Assert.Contains("text=\"Evening Hymn\"", Line(screen, "textViewHeading"));
                Assert.Equal("imageViewDetail ImageView image=@Track2", Line(screen, "imageViewDetail"));
                Assert.Equal("Track2.wav", Player(screen).file);
            }
        }

        /// <summary>
        /// Position 4 (row id 103) opens HtmlActivity on a packaged asset page, with JavaScript and
        /// zoom turned on.
        /// </summary>
        [Fact]
        public void OpeningAnHtmlItem_ShowsItsPage()
        {
            using (var app = new AppRun().Launch().Do("item listView_HomeScreen 4"))
            {
                string screen = app.Screen;
                Assert.Equal("HtmlActivity", Activity(screen));
                Assert.Equal("webView1 WebView url=file:///android_asset/page103.html javascript zoom", Line(screen, "webView1"));
            }
        }

        /// <summary>
        /// Positions 5 to 8 are rows 201, 202, 203 and 700. Each one fires a store intent or a
        /// share chooser and leaves the home screen in front. Comparing the whole trimmed output
        /// also proves that nothing else, such as a crash, was printed.
        /// </summary>
        [Fact]
        public void AppRows_OpenTheStoreOrShare()
        {
            using (var app = new AppRun().Launch().Do("item listView_HomeScreen 5", "item listView_HomeScreen 6", "item listView_HomeScreen 7", "item listView_HomeScreen 8"))
            {
                Assert.Equal(new[]
                {
                    "intent VIEW market://search?q=Sample%20Publisher&c=apps",
                    "intent VIEW market://details?id=drateRo.WelriTec",
                    "chooser \"WelriTec\": SEND text/plain \"WelriTec\\nhttp://play.google.com/store/apps/details?id=drateRo.WelriTec\"",
                    "intent VIEW market://details?id=drateRo.Rosary"
                }, app.Output.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray());
                Assert.Equal("MainActivity", Activity(app.Screen));
            }
        }

        /// <summary>
        /// Back on the home screen ends the device run and prints the close message.
        /// </summary>
        [Fact]
        public void BackOnHome_ClosesTheApp()
        {
            using (var app = new AppRun().Launch().Do("back"))
            {
                Assert.True(app.Device.Ended);
                Assert.Contains("app closed", app.Output);
            }
        }
    }
}
