/*
 * Builds the home screen list from numbered string resources, routes each tap by its item number
 * to an audio detail screen, an HTML screen, or a store or share action, and runs a banner ad and
 * an interstitial ad. OnCreate restores the saved theme, binds the list, starts a timer that
 * refreshes the banner on the UI thread, and resolves the content service address on a background
 * task. The tableItems list is filled by LoadData and bound by ApplyTheme. NowPlaying is set
 * before an interstitial is shown, so the nested AdListener can open the chosen screen once the ad
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Content.PM;
using Android.Graphics.Drawables;

using Android.Gms;
using Android.Gms.Ads;
using System.Reflection;

namespace DrateRo.WelriTec
{
    /// <summary>
    /// Marks this activity as the launcher entry point and locks it to portrait. The label and icon
    /// come from resources.
    /// </summary>
    [Activity(Label = "@string/ApplicationName", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.DeviceDefault.NoActionBar")]
    public class MainActivity : Activity
    {
        /// <summary>
        /// This list gets a new HomeScreenAdapter every time ApplyTheme runs.
        /// </summary>
        ListView listView;  //Home Screen List
        /// <summary>
        /// Banner view that is reloaded on every timer tick through LoadAds.
        /// </summary>
        private AdView objAdView1;
        /// <summary>
        /// A single request is built in OnCreate and reused for every banner refresh.
        /// </summary>
        private AdRequest objAdRequest1;
        /// <summary>
        /// Filled once by LoadData. Each SubHeading holds the item number as a string, which
        /// OnListItemClick parses to pick what to open.
        /// </summary>
        List<TableItem> tableItems = new List<TableItem>();

        /// <summary>
        /// Shown only by SetDetailActivity or SetHTMLActivity when it is already loaded. It is
        /// reloaded from OnResume and from AdListener.OnAdClosed.
        /// </summary>
        InterstitialAd mInterstitialAd;

        /// <summary>
        /// The callback runs on a thread-pool thread. The timer is disposed in OnDestroy.
        /// </summary>
        System.Threading.Timer timerCountDown;
        /// <summary>
        /// Item number of the last audio or HTML choice. AdListener.OnAdClosed reads it to open
        /// that screen after the ad.
        /// </summary>
        private int NowPlaying;

        /// <summary>
        /// Root layout whose background ApplyTheme sets: white for theme 1 and a blurred icon for
        /// theme 2.
        /// </summary>
        LinearLayout linearLayoutMain;
        /// <summary>
        /// Tapping the heading toggles between the two themes.
        /// </summary>
        TextView Heading;

        /// <summary>
        /// Runs the setup steps in order inside one try block. An exception skips every step after
        /// the failing one and is passed to ReportError.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.Main);
                // The package name and this context go into the helper's static fields before its
                // LoadText and SaveText calls below.
                DevotionalHelperClass.PkgName = ApplicationInfo.PackageName;
                linearLayoutMain = FindViewById<LinearLayout>(Resource.Id.mainLayout);
                Heading = FindViewById<TextView>(Resource.Id.textView_Heading);
                DevotionalHelperClass.ApplicationContext = this;

                // Our ListView for HomeScreen
                listView = FindViewById<ListView>(Resource.Id.listView_HomeScreen);

                // An empty result means no theme was saved yet, so the helper's current Theme
                // value is stored as the default. A saved value that is not numeric makes
                // Convert.ToInt32 throw, which ends the setup here.
                string strTheme = DevotionalHelperClass.LoadText("ThemeID");
                if (strTheme == string.Empty)
                    DevotionalHelperClass.SaveText(DevotionalHelperClass.Theme.ToString(), "ThemeID");
                else
                    DevotionalHelperClass.Theme = Convert.ToInt32(strTheme);

                // ApplyTheme runs before LoadData, so the adapter is created over the same
                // tableItems list that LoadData then fills.
                ApplyTheme();
                LoadData();

                // The heading font is loaded from the app's assets.
                FindViewById<TextView>(Resource.Id.textView_Heading).Typeface = Typeface.CreateFromAsset(Assets, "TimmanaRegular.ttf");
                // Taps on list rows go to OnListItemClick, which routes them by item number.
                listView.ItemClick += OnListItemClick;

                objAdView1 = FindViewById<AdView>(Resource.Id.adView);
                // The banner request is built once here and reused by LoadAds on each timer tick.
                objAdRequest1 = new AdRequest.Builder().Build();
                objAdView1.LoadAd(objAdRequest1);

                // Create the InterstitialAd and set it up.
                mInterstitialAd = new InterstitialAd(this);
                // The interstitial unit id comes from a string resource. The first interstitial
                // load happens in OnResume, because IsLoaded is still false then.
                mInterstitialAd.AdUnitId = GetString(Resource.String.InterstitialAd_AdUnitId);

                // The listener keeps a reference to this activity so it can request the next ad
                // and open the pending screen.
                mInterstitialAd.AdListener = new AdListener(this);

                // Set the Advertisement refresh time
                int intCount = Convert.ToInt32(GetString(Resource.String.AD_Refresh_Duration));
                // The first tick comes after 5 seconds and later ticks come every intCount
                // seconds. For example, a setting of 60 refreshes the banner at 5, 65 and 125
                // seconds.
                timerCountDown = new System.Threading.Timer((x) => { timerCountDownTick(); }, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(intCount));

                // The lookup runs off the UI thread and is not awaited, so the list works while
                // the address is being resolved.
                Task.Run(() => GetDataFromService());

                Heading.Click += (e, t) =>
                {
                    try
                    {
                        // Theme 2 becomes 1, and any other value becomes 2. The new value is saved
                        // under ThemeID before the theme is redrawn.
                        DevotionalHelperClass.Theme = (DevotionalHelperClass.Theme == 2 ? 1 : 2);
                        DevotionalHelperClass.SaveText(DevotionalHelperClass.Theme.ToString(), "ThemeID");
                        ApplyTheme();
                    }
                    catch (Exception ex)
                    {
                        // Failures in the heading tap are reported with the same ReportError
                        // arguments as the other handlers: project name, package, type and method
                        // names, six zeros and the exception text.
                        MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                        DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
                    }
                };
            }
            catch (Exception ex)
            {
                // Reports the exception from whichever setup step threw.
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Applies the current theme to the heading and background, then rebinds the list. The
        /// adapter is rebuilt for every theme value.
        /// </summary>
        public void ApplyTheme()
        {
            try
            {
                // Theme 1 is the light style: dark text on a framed background, no shadow and a
                // white layout.
                if (DevotionalHelperClass.Theme == 1)
                {
                    Heading.SetBackgroundResource(Android.Resource.Drawable.DialogHoloLightFrame);
                    Heading.SetTextColor(Android.Graphics.Color.ParseColor("#2b2b2b"));
                    // A radius of 0 clears the text shadow that theme 2 adds.
                    Heading.SetShadowLayer(0, 0, 0, Android.Graphics.Color.Transparent);
                    linearLayoutMain.SetBackgroundColor(Android.Graphics.Color.White);
                }

                // Theme 2 is the dark style: white text with a black shadow of radius 30 over a
                // title image, and a blurred icon as the page background.
                if (DevotionalHelperClass.Theme == 2)
                {
                    Heading.SetBackgroundResource(Resource.Drawable.TitleBackground1);
                    Heading.SetTextColor(Android.Graphics.Color.White);
                    Heading.SetShadowLayer(30, 0, 0, Android.Graphics.Color.Black);
                    GetImageFromImageSource();
                }

                // A new adapter over tableItems is bound on each call, so the rows are recreated
                // after every theme change.
                listView.Adapter = new HomeScreenAdapter(this, tableItems, Resource.Layout.liststyle);
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Finds the drawable named "icon" by its resource identifier, resizes it, blurs it with
        /// radius 25 through the helper, and sets the result as the layout background.
        /// </summary>
        private void GetImageFromImageSource()
        {
            try
            {
                string strFileName = "Icon";
                // The lookup name is lowercased because drawable resource names are lowercase.
                Bitmap BitmapImage = BitmapFactory.DecodeResource(Resources, Resources.GetIdentifier(strFileName.ToLower(), "drawable", ApplicationInfo.PackageName));
                Bitmap mBlurredImage = DevotionalHelperClass.CreateBlurredImage(DevotionalHelperClass.CreateResizedImage(BitmapImage), 25);

                BitmapDrawable background = new BitmapDrawable(Resources, mBlurredImage);
                linearLayoutMain.Background = background;

                // The managed wrappers are disposed right after the drawable is assigned to the
                // layout.
                background.Dispose();
                mBlurredImage.Dispose();
                BitmapImage.Dispose();
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Resolves the content service address once per process. It uses the saved address, or
        /// else the default resource, and then asks the config service whether a row dated for the
        /// current moment names a different address. The inner task is waited on, so this method
        /// ends only when the lookup has finished.
        /// </summary>
        private async Task GetDataFromService()
        {
            Task.Run(async () => {
                try
                {
                    // Skipped once ServiceURL has been set in this process, so the service is
                    // asked at most once while the value stays non-empty.
                    if (DevotionalHelperClass.ServiceURL == string.Empty)
                    {
                        // The saved address is stored under the package name as its key.
                        string strServiceURL = DevotionalHelperClass.LoadText(ApplicationInfo.PackageName);
                        if (strServiceURL == string.Empty)
                        {
                            // On first run the default address is both saved and used for the
                            // config request.
                            DevotionalHelperClass.SaveText(GetString(Resource.String.DefaultServiceURL), ApplicationInfo.PackageName);
                            strServiceURL = GetString(Resource.String.DefaultServiceURL);
                        }
                        DevotionalHelperClass.ServiceURL = strServiceURL;

                        DataRow dataRow = null;
                        DrateRo.WelriTec.com.teltevik.devotionalservices.WelriTecContentConfig wsConfig = new DrateRo.WelriTec.com.teltevik.devotionalservices.WelriTecContentConfig();
                        wsConfig.Url = strServiceURL;
                        // One timestamp is used both as the request parameter and for checking
                        // each row's date range, so all rows are judged against the same moment.
                        var now = DateTime.Now;

                        // Sends the project id, the timestamp as yyyy-MM-dd HH:mm:ss, the project
                        // name, the package name and the user id, followed by nine empty strings.
                        DataSet objDataSet = wsConfig.GetDevotionalContentConfig(Convert.ToInt32(GetString(Resource.String.ProjectID)), now.ToString("yyyy-MM-dd HH:mm:ss"), GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, DevotionalHelperClass.GetUserID(), "", "", "", "", "", "", "", "", "");
                        // When no data set comes back, the loop is skipped and the saved or
                        // default address is kept.
                        if (objDataSet != null)
                        {
                            // Every row is checked, and a later matching row replaces an address
                            // taken from an earlier one.
                            for (int counter = 0; counter < objDataSet.Tables[0].Rows.Count; counter++)
                            {
                                try
                                {
                                    dataRow = objDataSet.Tables[0].Rows[counter];
                                    // Both bounds are inclusive. For example, a row from the 1st
                                    // to the 31st matches when now is the 15th, and also on the
                                    // 31st up to that row's ToDate time.
                                    if (Convert.ToDateTime(dataRow["FromDate"]) <= now && Convert.ToDateTime(dataRow["ToDate"]) >= now)
                                    {
                                        // The address is saved only when it differs from the
                                        // current one, so a matching row with the same address
                                        // writes nothing.
                                        if (Convert.ToString(dataRow["WebServiceURL"]) != strServiceURL)
                                        {
                                            strServiceURL = Convert.ToString(dataRow["WebServiceURL"]);
                                            DevotionalHelperClass.SaveText(strServiceURL, ApplicationInfo.PackageName);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A row with an unreadable date or a missing column is
                                    // reported and skipped, and the loop goes on to the next row.
                                    MethodBase m2 = System.Reflection.MethodInfo.GetCurrentMethod();
                                    DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m2.ReflectedType.Name, m2.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
                                }
                            }
                        }
                        // The final address is published for the rest of the app only after all
                        // rows are checked.
                        DevotionalHelperClass.ServiceURL = strServiceURL;
                    }
                }
                catch (Exception ex)
                {
                    // Reports failures from the config request or from reading the saved address.
                    MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                    DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
                }
            }).Wait();
        }

        /// <summary>
        /// This eve is fired for every time count timer elapses
        /// </summary>
        private void timerCountDownTick()
        {
            // The timer fires off the UI thread, so the banner is reloaded through RunOnUiThread.
            this.RunOnUiThread(() => {
                LoadAds();
            });
        }

        private void LoadAds()
        {
            try
            {
                // Refresh failures are ignored without reporting.
                objAdView1.LoadAd(objAdRequest1); // Every Time refresh the Advertisement
            }
            catch (Exception)
            { }
        }

        #region Event handlers
        #region - List item click - 
        /// <summary>
        /// Maps the tapped row to its item number. Numbers 1 to 100 open the audio detail screen,
        /// 101 to 200 open the HTML screen, and 201 to 1000 trigger an app action. Any other number
        /// does nothing. For example, 150 goes to SetHTMLActivity.
        /// </summary>
        private void OnListItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A SubHeading that is not numeric throws here, and the catch reports it.
                int intOption = Convert.ToInt32(tableItems[e.Position].SubHeading);

                if (intOption >= 201 && intOption <= 1000) // Applications List
                {
                    // Reads the string resource named AppPkgName plus the number. For example,
                    // item 205 reads AppPkgName205, and its value selects the action below.
                    string ApplicationName = GetString(Resources.GetIdentifier("AppPkgName" + intOption.ToString() , "string", ApplicationInfo.PackageName));

                    switch (ApplicationName)
                    {
                        case "AllMyApps":
                            OpenPlayStore();
                            break;

                        case "RateApp":
                            // The "drateRo." prefix is removed because OpenPlayStoreApp adds it
                            // again. For example, "drateRo.X" becomes "X", and the link becomes
                            // details?id=drateRo.X.
                            OpenPlayStoreApp(ApplicationInfo.PackageName.Replace("drateRo.", ""));
                            break;

                        case "ShareApp":
                            ShareImageViaAndroid();
                            break;

                        // Any other value is taken as an app name and opened in the store.
                        default:
                            OpenPlayStoreApp(ApplicationName);
                            break;
                    }
                }
                else if (intOption >= 1 && intOption <= 100) // Displaying Mp3 Files
                {
                    // NowPlaying is set before the screen opens, so AdListener can reopen it if an
                    // interstitial is shown instead.
                    NowPlaying = intOption;
                    SetDetailActivity(intOption);
                    return;
                }
                else if (intOption >= 101 && intOption <= 200) // Displaying HTML Files
                {
                    NowPlaying = intOption;
                    SetHTMLActivity(intOption);
                    return;
                }

            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Shares plain text made of the activity title and this app's store page address, through
        /// the system chooser.
        /// </summary>
        public void ShareImageViaAndroid()
        {
            try
            {
                string strAppReviewURL = "http://play.google.com/store/apps/details?id=" + ApplicationInfo.PackageName;

                var subject = this.Title;
                // Two lines are joined with a newline. If the title is null, the first entry stays
                // null, which string.Join writes as an empty string.
                var body = new string[2];
                if (subject != null)
                    body[0] = subject;
                if (!string.IsNullOrEmpty(strAppReviewURL))
                    body[1] = strAppReviewURL;


                // Create the Share Intent object    
                Intent sharingIntent = new Intent();
                sharingIntent.SetAction(Intent.ActionSend);
                sharingIntent.SetType("text/plain");
                sharingIntent.PutExtra(Intent.ExtraText, string.Join(System.Environment.NewLine, body));
                sharingIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                // The chooser uses the activity title as its heading.
                StartActivity(Intent.CreateChooser(sharingIntent, subject));
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Open Play Store App
        /// </summary>
        private void OpenPlayStore()
        {
            try
            {
                // Tries the store app's market link first. If no activity can handle it, the same
                // search opens as a web page. Any other exception goes to the outer catch and is
                // reported.
                Intent intent;
                try
                {
                    //To Open a App when they have the Play Store App on their device    
                    intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://search?q=Sample%20Publisher&c=apps"));
                    // NewTask starts the store in its own task.
                    intent.AddFlags(ActivityFlags.NewTask);
                    StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                  // if the user don't have the playstore    
                  //Yes - you guess it right - the page from the Browser open when the user does not have playstore or other apk maket to fetch apks..   
                    intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/search?q=Sample%20Publisher&c=apps"));
                    intent.AddFlags(ActivityFlags.NewTask);
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Open Play Store with App
        /// </summary>
        /// <param name="AppName"></param>
        private void OpenPlayStoreApp(string AppName)
        {
            try
            {
                Intent intent;
                // This follows the same market-then-browser order as OpenPlayStore, with the
                // package id given as drateRo. plus AppName.
                try
                {
                    //TO Open a App when they have the Play Store App on their device    
                    intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=drateRo." + AppName));
                    // NewTask starts the store in its own task, the same as in OpenPlayStore.
                    intent.AddFlags(ActivityFlags.NewTask);
                    StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                  // if the user dont have the playstore    
                  //Yes - you guess it right - the page from the Browser open when the user does not have playstore or other apk maket to fetch apks..   
                    intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=drateRo." + AppName));
                    intent.AddFlags(ActivityFlags.NewTask);
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Sets the Detail Activity
        /// </summary>
        private void SetDetailActivity(int intOption)
        {
            try
            {
                // Stores the item number again, because AdListener.OnAdClosed calls this method
                // directly.
                NowPlaying = intOption;
                Random rnd = new Random();
                // rnd.Next(10, 20) returns a number from 10 to 19, and only 12, 15 and 18 are
                // multiples of 3. So a loaded ad is shown for about 3 taps in 10. When it is
                // shown, the screen is opened later from OnAdClosed.
                if (mInterstitialAd.IsLoaded && (rnd.Next(10, 20) % 3 == 0))
                {
                    mInterstitialAd.Show();
                }
                else
                {
                    var intent = new Intent(this, typeof(DetailActivity));

                    // The item number is passed as a string under the key NowPlaying.
                    intent.PutExtra("NowPlaying", intOption.ToString());
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Opens the HTML Activity
        /// </summary>
        private void SetHTMLActivity(int intOption)
        {
            try
            {
                NowPlaying = intOption;
                Random rnd = new Random();
                // Uses the same 3-in-10 roll as SetDetailActivity. When the ad is shown,
                // OnAdClosed opens the HTML screen afterwards.
                if (mInterstitialAd.IsLoaded && (rnd.Next(10, 20) % 3 == 0))
                    mInterstitialAd.Show();
                else
                {
                    var intent = new Intent(this, typeof(HtmlActivity));
                    // The HTML screen receives the item number under the key LanguageID.
                    intent.PutExtra("LanguageID", intOption.ToString());
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        #endregion

        public override void OnBackPressed()
        {
            try
            {
                // FinishAffinity closes this activity and the activities below it in the task that
                // share its affinity, instead of going back.
                FinishAffinity();
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Load Data into Controls
        /// </summary>
        protected void LoadData()
        {
            // Audio items are numbered from 1 to DevotionalCount. For example, a value of 5 adds
            // items 1 to 5. Each item takes its caption from AudioCaptionN and its image name from
            // ImageFileSmallN.
            int endPos = Convert.ToInt32(GetString(Resource.String.DevotionalCount));
            string itemText, itemImages;

            for (int counter = 1; counter <= endPos; counter++)
            {
                try
                {
                    itemText = GetString(Resources.GetIdentifier("AudioCaption" + counter.ToString(), "string", ApplicationInfo.PackageName));
                    itemImages = GetString(Resources.GetIdentifier("ImageFileSmall" + counter.ToString(), "string", ApplicationInfo.PackageName));
                    // SubHeading stores the loop counter, which OnListItemClick uses to choose the
                    // screen.
                    tableItems.Add(new TableItem() { Heading = itemText, SubHeading = counter.ToString(), ImageResourceId = Resources.GetIdentifier(itemImages.ToLower(), "drawable", ApplicationInfo.PackageName) });
                }
                catch (Exception ex)
                {
                    // A missing caption or image resource makes GetString throw. That item is
                    // reported and left out, and the loop continues.
                    MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                    DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
                }
            }

            // Displaying HTML Documents
            if (Convert.ToInt32(GetString(Resource.String.htmlDocumentsPresent)) == 1)
            {
                endPos = Convert.ToInt32(GetString(Resource.String.html_DevotionalCount));
                // The loop starts at 102. For example, html_DevotionalCount 104 adds items 102,
                // 103 and 104. A count below 102 adds none.
                for (int counter = 102; counter <= endPos; counter++)
                {
                    try
                    {
                        itemText = GetString(Resources.GetIdentifier("AudioCaption" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        itemImages = GetString(Resources.GetIdentifier("ImageFileSmall" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        tableItems.Add(new TableItem() { Heading = itemText, SubHeading = counter.ToString(), ImageResourceId = Resources.GetIdentifier(itemImages.ToLower(), "drawable", ApplicationInfo.PackageName) });
                    }
                    catch (Exception ex)
                    {
                        MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                        DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
                    }
                }
            }

            // Displaying Creation Apps
            try
            {
                // App items for the first group run from 201 up to this end value. For example,
                // 203 adds 201, 202 and 203.
                endPos = Convert.ToInt32(GetString(Resource.String.idAppEnd_Creation));
                for (int counter = 201; counter <= endPos; counter++)
                {
                    try
                    {
                        // App items read AppCaptionN and AppIconN instead of the audio resource
                        // names.
                        itemText = GetString(Resources.GetIdentifier("AppCaption" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        itemImages = GetString(Resources.GetIdentifier("AppIcon" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        tableItems.Add(new TableItem() { Heading = itemText, SubHeading = counter.ToString(), ImageResourceId = Resources.GetIdentifier(itemImages.ToLower(), "drawable", ApplicationInfo.PackageName) });
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }

            // Displaying Malayalam Apps
            try
            {
                // The second app group is added in ascending order from 700 up to this end value.
                endPos = Convert.ToInt32(GetString(Resource.String.idAppEnd_Malayalam));
                for (int counter = 700; counter <= endPos; counter++)
                {
                    try
                    {
                        itemText = GetString(Resources.GetIdentifier("AppCaption" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        itemImages = GetString(Resources.GetIdentifier("AppIcon" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        tableItems.Add(new TableItem() { Heading = itemText, SubHeading = counter.ToString(), ImageResourceId = Resources.GetIdentifier(itemImages.ToLower(), "drawable", ApplicationInfo.PackageName) });
                    }
                    catch { }
                }

                // Then it adds items in descending order from this begin value down to 300. For
                // example, 302 adds 302, 301 and 300.
                endPos = Convert.ToInt32(GetString(Resource.String.idAppBegin_Malayalam));
                for (int counter = endPos; counter >= 300; counter--)
                {
                    try
                    {
                        itemText = GetString(Resources.GetIdentifier("AppCaption" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        itemImages = GetString(Resources.GetIdentifier("AppIcon" + counter.ToString(), "string", ApplicationInfo.PackageName));
                        tableItems.Add(new TableItem() { Heading = itemText, SubHeading = counter.ToString(), ImageResourceId = Resources.GetIdentifier(itemImages.ToLower(), "drawable", ApplicationInfo.PackageName) });
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // This runs only if reading an end or begin value fails. In that case the rest of
                // the section is skipped.
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        /// <summary>
        /// Request new Intersitial Ad for Android
        /// </summary>
        protected void RequestNewInterstitial()
        {
            try
            {
                // Each call builds a new request. The method is called from OnResume when no ad is
                // loaded, and from AdListener after an ad closes.
                AdRequest adRequest = new AdRequest.Builder().Build();
                mInterstitialAd.LoadAd(adRequest);
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        protected override void OnPause()
        {
            try
            {
                // The banner is null-checked because OnCreate can fail before it is assigned. The
                // banner is paused before the base class pause.
                if (objAdView1 != null) objAdView1.Pause();
                base.OnPause();
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // The banner resumes after the base class resume, which is the reverse of the
                // order in OnPause.
                if (objAdView1 != null) objAdView1.Resume();
                // An interstitial is requested only when none is loaded, so repeated resumes do
                // not replace an ad that is ready.
                if (!mInterstitialAd.IsLoaded)
                {
                    RequestNewInterstitial();
                }
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                // The banner and its refresh timer are stopped before base.OnDestroy.
                if (objAdView1 != null) objAdView1.Destroy();
                // Disposing the timer stops further ticks, so LoadAds no longer runs after the
                // banner is destroyed.
                if (timerCountDown != null) timerCountDown.Dispose();
                base.OnDestroy();
            }
            catch (Exception ex)
            {
                MethodBase m1 = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.ProjectName), ApplicationInfo.PackageName, m1.ReflectedType.Name, m1.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
            }
        }

        #region - Sub Classes -
        /// <summary>
        /// Listens for interstitial events. When an ad closes, it loads the next ad and then opens
        /// the screen that was pending when the ad was shown.
        /// </summary>
        class AdListener : Android.Gms.Ads.AdListener
        {
            /// <summary>
            /// Reference to the owning activity, used to reach its private methods and its
            /// NowPlaying field.
            /// </summary>
            private MainActivity that;

            public AdListener(MainActivity t)
            {
                that = t;
            }

            public override void OnAdClosed()
            {
                try
                {
                    // Load the next Advertisement.
                    that.RequestNewInterstitial();

                    // App items never set NowPlaying, and its starting value is 0. So a value
                    // outside 1 to 200 opens nothing.
                    if (that.NowPlaying >= 1 && that.NowPlaying <= 100)
                    {
                        that.SetDetailActivity(that.NowPlaying);
                    }

                    else if (that.NowPlaying >= 101 && that.NowPlaying <= 200)
                    {
                        that.SetHTMLActivity(that.NowPlaying);
                    }
                }
                catch (Exception)
                { }
            }
        }
        #endregion
    }
}
