/*
 * Runs a portrait audio-player screen that plays numbered tracks taken from app resources, with a
 * banner ad, occasional interstitial ads and a bottom panel whose content comes from a web
 * service. OnCreate finds the views and wires the handlers, then loads the track named by the
 * NowPlaying intent extra through PlayNextPrev and SetAudio. On tall screens, when the layout flag
 * is set, it also starts GetDataFromService off the UI thread. That service loop picks a panel
 * (app list, web image or web page) through LoadBottomPanelContent, using the shared fields
 * intShowContentId and objDR. When a track ends, PlayAll applies the repeat, repeat-all and
 * play-all boxes. OnBackPressed sets isBack, and the track-changing and progress methods check
 * that flag.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Media;
using Android.Graphics;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Runtime;
using System.IO;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Util;
using Android.Webkit;
using Android.Gms.Ads;

namespace DrateRo.WelriTec
{
    [Activity(Label = "@string/ApplicationName", Theme = "@android:style/Theme.DeviceDefault.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/icon")]
    public partial class DetailActivity : Activity
    {
        private Button buttonStart;
        private Button button_ff;
        private Button button_rew;
        private TextView textViewTime;
        private Button button_Next;
        private Button button_Prev;
        /// <summary>
        /// The MediaPlayer for the current track. SetAudio releases it and creates a new one on
        /// each track change, so handlers must read this field at the moment they run.
        /// </summary>
        private MediaPlayer _player;
        private ImageView imageViewDetail;
        /// <summary>
        /// Hours, minutes and seconds of the player's current position, refreshed by
        /// UpdateProgress. They are not counted down from the total.
        /// </summary>
        int intRemHour;
        int intRemMin;
        int intRemSec;
        /// <summary>
        /// Hours, minutes and seconds of the track length, derived from Duration in milliseconds.
        /// For example, 3,725,000 ms gives 1, 2 and 5.
        /// </summary>
        int intTotalHour;
        int intTotalMin;
        int intTotalSec;
        /// <summary>
        /// One-based number of the current track, kept between 1 and AudioCount by Next and Prev.
        /// It also builds the resource names AudioFileN, ImageFileN, ImageFileSmallN and
        /// AudioCaptionN.
        /// </summary>
        int NowPlaying;
        private AdView objAdView1;
        private AdRequest objAdRequest1;

        private InterstitialAd mInterstitialAd;
        private TextView textViewHeading;

        /// <summary>
        /// Set only by OnBackPressed. Once it is true, Play, PlayAll, Next, Prev, PlayNextPrev,
        /// SetAudio and UpdateProgress return without acting, and OnAdClosed completes the
        /// departure.
        /// </summary>
        bool isBack;
        /// <summary>
        /// Direction of the last Next or Prev button press, 1 or -1, so OnAdClosed can carry out a
        /// move that an interstitial interrupted. It is 0 until a button is pressed.
        /// </summary>
        int PrevNext;

        /// <summary>
        /// Milliseconds that the fast-forward and rewind buttons add or subtract, read from a
        /// string resource in OnCreate.
        /// </summary>
        int AudioSkipDuration;
        /// <summary>
        /// Period of timerCountDown in milliseconds, which is how often the time label and seek bar
        /// refresh while playing.
        /// </summary>
        int AudioTimerInterval;
        /// <summary>
        /// Number of tracks. Next wraps after it, Prev wraps to it, and play-all stops after this
        /// many tracks.
        /// </summary>
        int AudioCount;
        /// <summary>
        /// Refresh timer. It is created on each start of playback and disposed on pause, on
        /// completion, on track change and on back press.
        /// </summary>
        Timer timerCountDown;
        CheckBox checkBoxPlayAll;
        CheckBox checkBoxRepeat;
        CheckBox checkBoxRepeatAll;
        /// <summary>
        /// Track at which play-all was switched on; reset to 0 when play-all ends.
        /// </summary>
        int PlayAllStart;
        /// <summary>
        /// How many tracks play-all has reached. It starts at 1 for the track that was playing when
        /// the box was ticked.
        /// </summary>
        int PlayAllDone;
        /// <summary>
        /// Reloads the banner every AdTimerInterval seconds after a 5-second delay; disposed in
        /// OnBackPressed.
        /// </summary>
        Timer timerPlayAds;
        Timer timerAutoScroll;
        /// <summary>
        /// Auto-scroll direction, 1 for down and -1 for up. It multiplies the 600-pixel step in
        /// FunctionAutoScrollUI.
        /// </summary>
        int ScrollIncrement = 1;
        int ScrollValue;
        int ScrollMax;
        /// <summary>
        /// Written by the list's Scroll handler: true when the visible range reaches the last item
        /// or the one just before it.
        /// </summary>
        bool boolAtEndOfList;
        private ListView listView;

        NotificationManager nMan = new NotificationManager();
        PlayAudio playAudio = new PlayAudio();
        /// <summary>
        /// Rows of the app-list panel. LoadData clears and refills it, and OnListItemClick looks
        /// rows up by click position.
        /// </summary>
        List<TableItem> tableItems = new List<TableItem>();

        LinearLayout linearLayoutAllApps;
        LinearLayout linearLayoutWebView;
        LinearLayout linearLayoutImageView;
        LinearLayout linearLayoutMain;
        WebView webView1;
        ImageView imageViewDetailDown;

        bool BoolGotoNewActivity = true;
        /// <summary>
        /// Each flag is set the first time an ActionURL click handler is attached to the image view
        /// or the web view, so showing a panel again does not stack handlers.
        /// </summary>
        bool boolImageClickSet;
        bool boolWebClickSet;

        /// <summary>
        /// Last audio focus change recorded by Pause, DuckAudio or RestoreAudio. RestoreAudio reads
        /// it to decide whether to raise the volume or resume playback.
        /// </summary>
        AudioFocus ObjAudioFocus;
        /// <summary>
        /// Music stream volume saved by DuckAudio just before the player is muted. RestoreAudio
        /// derives the restored player volume from it.
        /// </summary>
        float fCurrentVolume;

        /// <summary>
        /// Which panel LoadBottomPanelContent shows: 0 none, 1 app list, 2 web image, 3 web page.
        /// It is set from the service row's ContentType.
        /// </summary>
        int intShowContentId = 1;
        /// <summary>
        /// Result of the content-config service call; GetDataFromService walks its first table.
        /// </summary>
        DataSet objDS;
        /// <summary>
        /// The service row currently being processed. LoadWebPage, ShowImageFromWeb and their click
        /// handlers read its WebContentURL and ActionURL columns from the UI thread.
        /// </summary>
        DataRow objDR;
        /// <summary>
        /// Screen height in density-independent pixels, set in OnCreate. It decides whether the
        /// bottom panel is used and which list row layout is chosen.
        /// </summary>
        float height;
        /// <summary>
        /// Number of ticks auto-scroll waits at either end of the list before reversing;
        /// ShowWelriTec sets it to 2.
        /// </summary>
        int intScrollBuffer;
        /// <summary>
        /// Dwell counter for auto-scroll. The value 10000 marks that the list is moving rather than
        /// waiting at an end.
        /// </summary>
        int intScrollBufferCount;
        /// <summary>
        /// Passed to ReportError; set to 1 once GetDataFromService has started, otherwise 0.
        /// </summary>
        int isBottomShowing;
        private SeekBar AudioSeekBar;
        private TextView textViewMoreDevotionalHeading;
        private LinearLayout linearLayout2;
        private LinearLayout linearLayout7;

        /// <summary>
        /// Builds the screen: finds views, starts the ads and audio focus, loads the requested
        /// track and wires the controls. Two nested try blocks report setup errors separately, so a
        /// failure in the inner block leaves the earlier setup in place.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.DetailLayout);

                imageViewDetail = FindViewById<ImageView>(Resource.Id.imageViewDetail);
                linearLayoutAllApps = FindViewById<LinearLayout>(Resource.Id.linearLayoutAllApps);
                linearLayoutWebView = FindViewById<LinearLayout>(Resource.Id.linearLayoutWebView);
                linearLayoutImageView = FindViewById<LinearLayout>(Resource.Id.linearLayoutImageView);
                linearLayoutMain = FindViewById<LinearLayout>(Resource.Id.linearLayoutMain);
                imageViewDetailDown = FindViewById<ImageView>(Resource.Id.imageViewDetailDown);
                listView = FindViewById<ListView>(Resource.Id.listView);
                webView1 = FindViewById<WebView>(Resource.Id.webView1);
                AudioSeekBar = FindViewById<SeekBar>(Resource.Id.AudioSeekBar);
                textViewMoreDevotionalHeading = FindViewById<TextView>(Resource.Id.textViewMoreDevotionalHeading);
                linearLayout2 = FindViewById<LinearLayout>(Resource.Id.linearLayout2);
                linearLayout7 = FindViewById<LinearLayout>(Resource.Id.linearLayout7);

                // Placeholder maximum. SetAudio replaces it with the track length in milliseconds,
                // so seek bar progress is a position in milliseconds.
                AudioSeekBar.Max = 100;
                listView.ItemClick += OnListItemClick;
                listView.SmoothScrollbarEnabled = true;

                DisplayMetrics dm = Resources.DisplayMetrics;
                // Converts pixels to dp. For example, 1920 pixels at density 3.0 gives 640, which
                // is too short for the bottom panel.
                height = dm.HeightPixels / dm.Density;

                // All panels start hidden; only the service loop makes one visible.
                HideAllBottomPanels();
                // The bottom panel is used only when the layout's flag text is YES and the screen
                // is taller than 700 dp.
                if (FindViewById<TextView>(Resource.Id.textViewMoretDevotional).Text == "YES" && height > 700)
                {
                    // Runs the service loop off the UI thread, because it blocks on the network
                    // call and on Task.Delay; OnCreate does not wait for it.
                    Task.Run(async () =>
                    {
                        await GetDataFromService();
                    });
                }

                textViewTime = FindViewById<TextView>(Resource.Id.textViewTime);
                buttonStart = FindViewById<Button>(Resource.Id.buttonStart);
                button_ff = FindViewById<Button>(Resource.Id.button_ff);
                button_rew = FindViewById<Button>(Resource.Id.button_rew);
                button_Next = FindViewById<Button>(Resource.Id.button_Next);
                button_Prev = FindViewById<Button>(Resource.Id.button_Prev);
                textViewHeading = FindViewById<TextView>(Resource.Id.textViewHeading);
                textViewHeading.Typeface = Typeface.CreateFromAsset(Assets, "TimmanaRegular.ttf");

                objAdView1 = FindViewById<AdView>(Resource.Id.adView1);
                // The same banner request is reused by every reload from timerPlayAds.
                objAdRequest1 = new AdRequest.Builder().Build();
                objAdView1.LoadAd(objAdRequest1);

                mInterstitialAd = new InterstitialAd(this);
                mInterstitialAd.AdUnitId = GetString(Resource.String.ApplicationInterstitialAdID);
                // Created without loading. OnResume requests the first interstitial, and the
                // nested AdListener carries out the deferred action when an ad is closed.
                mInterstitialAd.AdListener = new AdListener(this);

                checkBoxPlayAll = FindViewById<CheckBox>(Resource.Id.checkBoxPlayAll);
                checkBoxRepeat = FindViewById<CheckBox>(Resource.Id.checkBoxRepeat);
                checkBoxRepeatAll = FindViewById<CheckBox>(Resource.Id.checkBoxRepeatAll);

                isBack = false;
                // These values come from string resources. A non-numeric value throws here, is
                // reported by the outer catch, and the rest of OnCreate does not run.
                AudioCount = Convert.ToInt32(GetString(Resource.String.AudioCount));
                AudioSkipDuration = Convert.ToInt32(GetString(Resource.String.AudioSkipDuration));
                AudioTimerInterval = Convert.ToInt32(GetString(Resource.String.AudioTimerInterval));

                int AdTimerInterval = Convert.ToInt32(GetString(Resource.String.AdTimerInterval));
                // Timer callbacks run on a thread-pool thread, so timerPlayAdsTick moves the
                // banner reload to the UI thread. The first tick comes after 5 seconds, then every
                // AdTimerInterval seconds.
                timerPlayAds = new Timer(x =>
                {
                    timerPlayAdsTick();
                }, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(AdTimerInterval));

                // Hands the audio manager and this activity to NotificationManager through static
                // fields, then requests audio resources with playAudio. Pause, DuckAudio and
                // RestoreAudio are public and take AudioFocus values for focus changes.
                NotificationManager.audioManager = (AudioManager)GetSystemService(Context.AudioService);
                NotificationManager.DetailActivity1 = this;
                nMan.RequestAudioResources(playAudio);

                try
                {
                    // The extra is a string. A missing extra falls back to track 1, and a
                    // non-numeric value is caught below and also gives 1.
                    NowPlaying = Convert.ToInt32(Intent.GetStringExtra("NowPlaying") ?? "1");
                }
                catch
                {
                    NowPlaying = 1;
                }

                try
                {
                    button_Next.SetOnClickListener(new button_NextOnClickListener(this));
                    button_Prev.SetOnClickListener(new button_PrevOnClickListener(this));

                    textViewTime.Text = string.Empty;

                    // Loads the first track without starting it; playback waits for the start
                    // button.
                    PlayNextPrev();

                    buttonStart.Click += delegate
                    {
                        PlayPause();
                    };

                    // Play-all and repeat-all exclude each other. While either box is ticked, the
                    // Next and Prev buttons are disabled; they come back only when both boxes are
                    // clear.
                    checkBoxPlayAll.Click += delegate
                    {
                        if (checkBoxPlayAll.Checked)
                        {
                            PlayAllStart = NowPlaying;
                            checkBoxRepeatAll.Checked = false;
                            // Counts the current track as the first of AudioCount tracks; PlayAll
                            // counts on from here.
                            PlayAllDone = 1;
                            button_Next.Enabled = false;
                            button_Prev.Enabled = false;
                        }
                        else
                        {

                            if (!checkBoxRepeatAll.Checked)
                            {
                                button_Next.Enabled = true;
                                button_Prev.Enabled = true;
                            }
                        }
                    };

                    checkBoxRepeatAll.Click += delegate
                    {
                        if (checkBoxRepeatAll.Checked)
                        {
                            checkBoxPlayAll.Checked = false;
                            button_Next.Enabled = false;
                            button_Prev.Enabled = false;
                        }
                        else
                        {
                            if (!checkBoxPlayAll.Checked)
                            {
                                button_Next.Enabled = true;
                                button_Prev.Enabled = true;
                            }
                        }
                    };

                    // Skips ahead by AudioSkipDuration milliseconds, only while playing. For
                    // example, at 60,000 ms with a 10,000 skip it seeks to 70,000.
                    button_ff.Click += delegate
                    {
                        if (_player.IsPlaying)
                        {
                            _player.SeekTo(_player.CurrentPosition + AudioSkipDuration);
                        }
                    };
                    // Skips back by the same amount, also only while playing.
                    button_rew.Click += delegate
                    {
                        if (_player.IsPlaying)
                        {
                            _player.SeekTo(_player.CurrentPosition - AudioSkipDuration);
                        }
                    };

                    listView.Scroll += delegate (object sender, AbsListView.ScrollEventArgs e)
                    {
                        // Because of the +1, this turns true one item early. With first visible 5,
                        // 4 visible and 10 total, 5 + 1 + 4 = 10, which already counts as the end.
                        boolAtEndOfList = e.FirstVisibleItem + 1 + e.VisibleItemCount >= e.TotalItemCount;
                    };

                    AudioSeekBar.ProgressChanged += (sender, e) =>
                    {
                        try
                        {

                            // Only drags by the user seek. UpdateProgress also sets Progress on
                            // each tick, and that raises this event with FromUser false.
                            if (e.FromUser)
                            {
                                _player.SeekTo(e.Progress);
                                UpdateProgress();
                            }
                        }
                        catch (Exception ex)
                        {
                            MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                            // Error reports follow one pattern throughout. Each sends the catching
                            // method's class and name from reflection, the current track, the
                            // constant 1, each check box as 0 or 1, isBottomShowing and the
                            // exception text to the crash-log path.
                            DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

                        }
                    };

                    // ApplyTheme runs after the views are found and the first track is loaded, so
                    // the theme 2 background can use the current track's image.
                    ApplyTheme();
                }
                catch (Exception ex)
                {
                    MethodBase y = System.Reflection.MethodInfo.GetCurrentMethod();
                    DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, y.ReflectedType.Name, y.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
                }

            }
            catch (Exception ex)
            {
                MethodBase z = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, z.ReflectedType.Name, z.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Styles the screen for DevotionalHelperClass.Theme. Theme 1 is a light look with dark
        /// text and framed headings; theme 2 is white shadowed text over a blurred copy of the
        /// track image. Any other value changes no colours. It also sets an adapter over
        /// tableItems.
        /// </summary>
        public void ApplyTheme()
        {
            try
            {

                if (DevotionalHelperClass.Theme == 1)
                {
                    textViewTime.SetTextColor(Color.ParseColor("#2b2b2b"));
                    textViewHeading.SetShadowLayer(0, 0, 0, Color.Transparent);
                    textViewHeading.SetBackgroundResource(Android.Resource.Drawable.DialogHoloLightFrame);
                    textViewHeading.SetTextColor(Color.ParseColor("#2b2b2b"));

                    textViewMoreDevotionalHeading.SetShadowLayer(0, 0, 0, Color.Transparent);
                    textViewMoreDevotionalHeading.SetBackgroundResource(Android.Resource.Drawable.DialogHoloLightFrame);
                    textViewMoreDevotionalHeading.SetTextColor(Color.ParseColor("#2b2b2b"));

                    linearLayoutMain.SetBackgroundColor(Color.White);
                    linearLayout2.SetBackgroundResource(Android.Resource.Drawable.DialogHoloLightFrame);
                    linearLayout7.SetBackgroundResource(17301653);

                    checkBoxPlayAll.SetTextColor(Color.Black);
                    checkBoxRepeat.SetTextColor(Color.Black);
                    checkBoxRepeatAll.SetTextColor(Color.Black);
                }
                if (DevotionalHelperClass.Theme == 2)
                {
                    textViewTime.SetTextColor(Color.White);
                    textViewHeading.SetShadowLayer(30, 0, 0, Color.Black);
                    textViewHeading.SetBackgroundColor(Color.Transparent);
                    textViewHeading.SetTextColor(Color.White);

                    textViewMoreDevotionalHeading.SetShadowLayer(30, 0, 0, Color.Black);
                    textViewMoreDevotionalHeading.SetBackgroundColor(Color.Transparent);
                    textViewMoreDevotionalHeading.SetTextColor(Color.White);

                    linearLayout2.SetBackgroundColor(Color.Transparent);
                    linearLayout7.SetBackgroundColor(Color.Transparent);

                    checkBoxPlayAll.SetTextColor(Color.White);
                    checkBoxRepeat.SetTextColor(Color.White);
                    checkBoxRepeatAll.SetTextColor(Color.White);

                    // Only theme 2 uses the blurred track image as the page background.
                    GetImageFromImageSource();
                }

                // Set even while tableItems is still empty. Panel updates posted from
                // GetDataFromService run after OnCreate returns, so ShowWelriTec's adapter
                // replaces this one.
                listView.Adapter = new HomeScreenAdapter(this, tableItems, Resource.Layout.RequestAndAppsListLayout);
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Makes a blurred background from the current track's small image, only under theme 2. It
        /// is called from ApplyTheme and from SetAudio, so the background follows track changes.
        /// </summary>
        void GetImageFromImageSource()
        {
            try
            {
                if (DevotionalHelperClass.Theme == 2)
                {

                    // Two-step lookup. The string resource ImageFileSmallN (N = NowPlaying, for
                    // example ImageFileSmall3) holds a file name, which lowercased names the
                    // drawable. If the string resource is absent, GetString throws and the
                    // background stays as it was.
                    string ImageFile = GetString(Resources.GetIdentifier("ImageFileSmall" + NowPlaying.ToString(), "string", ApplicationInfo.PackageName));
                    Bitmap bm = BitmapFactory.DecodeResource(Resources, Resources.GetIdentifier(ImageFile.ToLower(), "drawable", ApplicationInfo.PackageName));
                    // The image is resized first, then blurred with radius 25.
                    Bitmap bitmap = DevotionalHelperClass.CreateBlurredImage(DevotionalHelperClass.CreateResizedImage(bm), 25);
                    BitmapDrawable ob = new BitmapDrawable(Resources, bitmap);
                    linearLayoutMain.Background = ob;

                    ob.Dispose();
                    bitmap.Dispose();
                    bm.Dispose();
                }

            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

            }
        }

        /// <summary>
        /// Shows bottom-panel content scheduled by a web service. The work runs in an inner task
        /// and the method blocks on Wait, so it returns only after the whole schedule has played
        /// out. OnCreate calls it from Task.Run, so the UI thread never waits on it.
        /// </summary>
        async Task GetDataFromService()
        {
            Task.Run(async () =>
            {
                try
                {
                    // From here on, error reports carry 1 in this slot.
                    isBottomShowing = 1;

                    //Read web service url
                    string WebSvcURL = DevotionalHelperClass.LoadText(ApplicationInfo.PackageName);
                    // The service address is stored under the package name. On first run nothing
                    // is stored, so the default from resources is saved and used.
                    if (WebSvcURL == string.Empty)
                    {
                        DevotionalHelperClass.SaveText(GetString(Resource.String.WebServiceURL), ApplicationInfo.PackageName);
                        WebSvcURL = GetString(Resource.String.WebServiceURL);
                    }
                    // One timestamp serves both the request and every row's date window.
                    DateTime dtCurrent = DateTime.Now;

                    // Defaults to the app list unless an active row says otherwise.
                    intShowContentId = 1;
                    com.teltevik.devotionalservices.WelriTecContentConfig ws = new com.teltevik.devotionalservices.WelriTecContentConfig();
                    ws.Url = WebSvcURL;
                    // Sends the application id, the time as yyyy-MM-dd HH:mm:ss, the crash-log
                    // path, the package name and the user id; the remaining string arguments are
                    // empty.
                    objDS = ws.GetDevotionalContentConfig(Convert.ToInt32(GetString(Resource.String.DevotionalApplicationId)), dtCurrent.ToString("yyyy-MM-dd HH:mm:ss"), GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, DevotionalHelperClass.GetUserID(), "", "", "", "", "", "", "", "", "");

                    if (objDS != null)
                    {
                        // Rows are handled in order; each active row holds the panel for its
                        // Duration before the next. A failing row is reported and skipped.
                        for (int ctr = 0; ctr < objDS.Tables[0].Rows.Count; ctr++)
                        {
                            try
                            {
                                // objDR is assigned for every row, active or not, and the panel
                                // methods read it later.
                                objDR = objDS.Tables[0].Rows[ctr];

                                // A row is active when FromDate ≤ now ≤ ToDate; both ends are
                                // inclusive.
                                if (Convert.ToDateTime(objDR["FromDate"]) <= dtCurrent && Convert.ToDateTime(objDR["ToDate"]) >= dtCurrent)
                                {
                                    Convert.ToString(objDR["WebServiceURL"]);
                                    // ContentType picks the panel: 0 hides, 1 app list, 2 image, 3
                                    // web page. Any other value leaves every panel hidden.
                                    intShowContentId = Convert.ToInt32(objDR["ContentType"]);

                                    RunOnUiThread(() =>
                                    {
                                        LoadBottomPanelContent();
                                    });

                                    // Duration is in seconds. For example, 30 holds this content
                                    // for 30,000 ms before moving on.
                                    await Task.Delay(Convert.ToInt32(objDR["Duration"]) * 1000);

                                    // A row can move the service to a new address. It is saved for
                                    // the next launch, while this run keeps the data it already
                                    // fetched.
                                    if (Convert.ToString(objDR["WebServiceURL"]) != WebSvcURL)
                                    {
                                        WebSvcURL = Convert.ToString(objDR["WebServiceURL"]);
                                        DevotionalHelperClass.SaveText(WebSvcURL, ApplicationInfo.PackageName);
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

                            }
                        }

                        // After the schedule, the app list returns unless the last active row
                        // chose 0, which keeps the panels hidden. With no active rows the id is
                        // still 1, so the list is shown.
                        if (intShowContentId != 0)
                        {
                            intShowContentId = 1;
                            RunOnUiThread(() =>
                            {
                                LoadBottomPanelContent();
                            });
                        }

                    }
                }
                catch (Exception ex)
                {
                    MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                    DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

                    // Any failure outside the per-row handling falls back to the app list.
                    intShowContentId = 1;
                    RunOnUiThread(() =>
                    {
                        LoadBottomPanelContent();
                    });
                }

            }
                ).Wait();
        }

        /// <summary>
        /// Each row carries its resource number in SubHeading, and only numbers 201 to 1000 react
        /// to a click. The string AppPkgNameN names one of three actions or an app to open in the
        /// store.
        /// </summary>
        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                int intOption = Convert.ToInt32(tableItems[e.Position].SubHeading);

                if (intOption >= 201 && intOption <= 1000)
                {
                    string strAppPkgName = GetString(Resources.GetIdentifier("AppPkgName" + intOption.ToString(), "string", ApplicationInfo.PackageName));

                    switch (strAppPkgName)
                    {
                        case "AllMyApps":
                            OpenPlayStore();
                            break;
                        case "RateApp":
                            // OpenPlayStoreApp adds the drateRo. prefix itself, so it is first
                            // removed from this app's own package name.
                            OpenPlayStoreApp(ApplicationInfo.PackageName.Replace("drateRo.", ""));
                            break;
                        case "ShareApp":
                            ShareImageViaAndroid();
                            break;
                        default:
                            // Any other value is used as a package suffix after drateRo.; if
                            // AppPkgNameN does not exist, GetString throws and the error is
                            // reported.
                            OpenPlayStoreApp(strAppPkgName);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

            }
        }

        /// <summary>
        /// Shares plain text, not an image: the activity title and this app's store page joined by
        /// a newline, offered through the system chooser.
        /// </summary>
        public void ShareImageViaAndroid()
        {
            try
            {
                string playStoreUrl = "http://play.google.com/store/apps/details?id=" + ApplicationInfo.PackageName;
                string productName = Title;

                var shareIntent = new Intent();
                shareIntent.SetAction(Intent.ActionSend);
                shareIntent.SetType("text/plain");

                string[] strShareMessage = new string[2];
                // A null title leaves slot 0 null, which string.Join writes as empty, so the
                // message then begins with a blank line.
                if (productName != null)
                {
                    strShareMessage[0] = productName;
                }
                if (!String.IsNullOrEmpty(playStoreUrl))
                {
                    strShareMessage[1] = playStoreUrl;
                }

                shareIntent.PutExtra(Intent.ExtraText, string.Join(System.Environment.NewLine, strShareMessage));
                shareIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                this.StartActivity(Intent.CreateChooser(shareIntent, productName));
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Opens a store search for the publisher's apps. It tries the market: scheme first, which
        /// the store app handles; if starting that throws, the same search opens as a web address.
        /// </summary>
        private void OpenPlayStore()
        {
            Intent intent;
            try
            {
                //Open in play store app
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://search?q=Sample%20Publisher&c=apps"));
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
            catch (Exception)
            {
                //Open in play store browser
                intent = new Intent(Intent.ActionView,
           Android.Net.Uri.Parse("http://play.google.com/store/search?q=Sample%20Publisher&c=apps"));
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
        }


        /// <summary>
        /// Opens one app's store page, with AppName appended to the drateRo. prefix. Only
        /// ActivityNotFoundException triggers the web fallback; any other error reaches the caller.
        /// </summary>
        private void OpenPlayStoreApp(string AppName)
        {
            Intent intent;
            try
            {
                //Open in play store app
                intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=drateRo." + AppName));
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                //Open in play store browser
                intent = new Intent(Intent.ActionView,
           Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=drateRo." + AppName));
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Hides the three panels and blanks the web view so any page stops loading. Errors are
        /// ignored because error paths call this too.
        /// </summary>
        private void HideAllBottomPanels()
        {
            try
            {
                linearLayoutAllApps.Visibility = ViewStates.Gone;
                linearLayoutWebView.Visibility = ViewStates.Gone;
                linearLayoutImageView.Visibility = ViewStates.Gone;
                webView1.LoadUrl("about:blank");
            }
            catch
            { }
        }

        /// <summary>
        /// Shows at most one panel for intShowContentId, hiding the others first. It touches views,
        /// so background callers post it with RunOnUiThread.
        /// </summary>
        private void LoadBottomPanelContent()
        {
            HideAllBottomPanels();

            switch (intShowContentId)
            {
                // 0 means no panel, and an unknown id also leaves everything hidden.
                case 0:
                    HideAllBottomPanels();
                    break;
                case 1:
                    ShowWelriTec();
                    break;
                case 2://Image
                    ShowImageFromWeb();
                    break;
                case 3://Web
                    LoadWebPage();
                    break;
            }
        }

        /// <summary>
        /// Timer callback; forwards to the UI thread because scrolling touches the list view.
        /// </summary>
        private void FunctionAutoScroll()
        {
            RunOnUiThread(() => { FunctionAutoScrollUI(); });
        }

        /// <summary>
        /// Moves the app list 600 pixels per tick and bounces between the ends, waiting a few ticks
        /// at each. With intScrollBuffer 2, scrolling up: on reaching the top the count resets to 0
        /// and climbs to 1, 2, 3 over three ticks. On the fourth tick, 3 &gt; 2 flips
        /// ScrollIncrement to 1 and restores 10000.
        /// </summary>
        private void FunctionAutoScrollUI()
        {
            try
            {
                ScrollValue += ScrollIncrement;

                if (listView.FirstVisiblePosition == 0)
                {
                    // Arriving at the top while moving up starts the dwell count.
                    if (ScrollIncrement < 0 && intScrollBufferCount == 10000)
                    {
                        intScrollBufferCount = 0;
                    }
                    // At first showing the count is 10000, so the first tick at the top scrolls
                    // straight down.
                    if (intScrollBufferCount > intScrollBuffer)
                    {
                        ScrollIncrement = 1;
                        intScrollBufferCount = 10000;
                    }
                    else
                    {
                        intScrollBufferCount = intScrollBufferCount + 1;
                    }
                }

                if (listView.LastVisiblePosition == listView.Count - 1)
                {
                    // Same dwell at the bottom, reversing to upward.
                    if (ScrollIncrement > 0 && intScrollBufferCount == 10000)
                    {
                        intScrollBufferCount = 0;
                    }
                    if (intScrollBufferCount > intScrollBuffer)
                    {
                        ScrollIncrement = -1;
                        intScrollBufferCount = 10000;
                    }
                    else
                    {
                        intScrollBufferCount = intScrollBufferCount + 1;
                    }
                    ScrollMax = ScrollValue;
                }

                // The 600-pixel scroll lasts 10,000 ms, the same as the timer period. While
                // dwelling, it still pushes toward the end it is at, so the list stays put.
                this.listView.SmoothScrollBy(600 * ScrollIncrement, 10000);

            }
            catch
            { }
        }

        /// <summary>
        /// Shows the app-list panel: fills tableItems, picks the row layout by screen height, and
        /// restarts auto-scroll from the moving state.
        /// </summary>
        private void ShowWelriTec()
        {
            try
            {
                LoadData();
                LinearLayout linearLayoutAllApps = FindViewById<LinearLayout>(Resource.Id.linearLayoutAllApps);

                // Above 800 dp the larger layout is used; from 700 to 800 dp, the standard rows.
                // Lower heights never reach here, because OnCreate skips the service below 700.
                if (height > 800)
                {
                    intScrollBuffer = 2;
                    listView.Adapter = new HomeScreenAdapter(this, tableItems, Resource.Layout.SpecialMoreApps);
                }
                else if (height > 700)
                {
                    intScrollBuffer = 2;
                    listView.Adapter = new HomeScreenAdapter(this, tableItems, Resource.Layout.HomeScreenRows);
                }

                // Marks the list as moving, so the first tick at the top scrolls down instead of
                // waiting.
                intScrollBufferCount = 10000;
                listView.SmoothScrollbarEnabled = true;

                linearLayoutAllApps.Visibility = ViewStates.Visible;

                // The auto-scroll starts 5 seconds after the panel appears and ticks every 10
                // seconds. The one of an earlier showing is disposed first; OnBackPressed disposes
                // the last.
                if (timerAutoScroll != null)
                {
                    timerAutoScroll.Dispose();
                }
                timerAutoScroll = new Timer(x =>
                {
                    FunctionAutoScroll();
                }, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10));
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
                // A failure hides the panel rather than leaving a partly built list.
                this.HideAllBottomPanels();
            }
        }

        /// <summary>
        /// Builds the list from numbered resources: first AppCaptionN and AppIconN for N from 700
        /// up to FromPlayStoreAppEnd, then from OurPlayStoreAppStart down to 300. Numbers without
        /// resources are skipped, because GetIdentifier returns 0 and GetString then throws into
        /// the empty catch, so gaps are allowed.
        /// </summary>
        protected void LoadData()
        {
            try
            {
                int intImageResourceId;
                string strFromPlayStoreText;
                string strAppIcon;

                int FromPlayStoreAppEnd = Convert.ToInt32(GetString(Resource.String.FromPlayStoreAppEnd));

                // The panel may be shown more than once, so the list starts empty each time.
                tableItems.Clear();
                for (int ctr = 700; ctr <= FromPlayStoreAppEnd; ctr++)
                {
                    try
                    {
                        strFromPlayStoreText = GetString(Resources.GetIdentifier("AppCaption" + ctr.ToString(), "string", ApplicationInfo.PackageName));
                        strAppIcon = GetString(Resources.GetIdentifier("AppIcon" + ctr.ToString(), "string", ApplicationInfo.PackageName));
                        // The icon string lowercased names a drawable. If no drawable matches, the
                        // id is 0 and the row is still added.
                        intImageResourceId = Resources.GetIdentifier(strAppIcon.ToLower(), "drawable", ApplicationInfo.PackageName);

                        tableItems.Add(new TableItem
                        {
                            Heading = strFromPlayStoreText,
                            SubHeading = ctr.ToString(),
                            ImageResourceId = intImageResourceId
                        });
                    }
                    catch
                    {
                    }
                }

                int OurPlayStoreAppStart = Convert.ToInt32(GetString(Resource.String.OurPlayStoreAppStart));
                // Counting down lists these by descending number; a start below 300 adds none.
                for (int ctr = OurPlayStoreAppStart; ctr >= 300; ctr--)
                {
                    try
                    {
                        strFromPlayStoreText = GetString(Resources.GetIdentifier("AppCaption" + ctr.ToString(), "string", ApplicationInfo.PackageName));
                        strAppIcon = GetString(Resources.GetIdentifier("AppIcon" + ctr.ToString(), "string", ApplicationInfo.PackageName));
                        intImageResourceId = Resources.GetIdentifier(strAppIcon.ToLower(), "drawable", ApplicationInfo.PackageName);

                        tableItems.Add(new TableItem
                        {
                            Heading = strFromPlayStoreText,
                            SubHeading = ctr.ToString(),
                            ImageResourceId = intImageResourceId
                        });
                    }
                    catch
                    {
                    }
                }

            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

            }
        }

        /// <summary>
        /// Shows the web panel with the current row's WebContentURL, with JavaScript and zoom on. A
        /// URL that is not an absolute http or https address falls back to the app list.
        /// </summary>
        private void LoadWebPage()
        {
            try
            {
                if (IsValidURL(Convert.ToString(objDR["WebContentURL"])))
                {
                    linearLayoutWebView.Visibility = ViewStates.Visible;

                    webView1.SetWebChromeClient(new WebChromeClient());

                    // A plain WebViewClient keeps link navigation inside the view instead of
                    // handing it to a browser.
                    webView1.SetWebViewClient(new WebViewClient());

                    webView1.Settings.JavaScriptEnabled = true;

                    webView1.Settings.SetSupportZoom(true);

                    webView1.Settings.BuiltInZoomControls = true;

                    webView1.LoadUrl(Convert.ToString(objDR["WebContentURL"]));

                    try
                    {
                        // One handler serves every row: it opens the ActionURL of the row shown.
                        if (Convert.ToString(objDR["ActionURL"]).Length > 0 && !boolWebClickSet)
                        {
                            boolWebClickSet = true;
                            webView1.Click += (sender, eventArgs) =>
                            {
                                try
                                {
                                    // Read at click time, so if objDR's ActionURL is empty when
                                    // clicked, the click does nothing.
                                    if (Convert.ToString(objDR["ActionURL"]).Length > 0)
                                    {
                                        BoolGotoNewActivity = true;
                                        Android.Net.Uri uri = Android.Net.Uri.Parse(Convert.ToString(objDR["ActionURL"]));
                                        Intent intent = new Intent(Intent.ActionView, uri);
                                        this.StartActivity(intent);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                                    DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

                                }
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                        DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
                    }
                }
                else
                {
                    // Setting the id to 1 before re-entering guarantees the recursion ends in
                    // ShowWelriTec.
                    intShowContentId = 1;
                    LoadBottomPanelContent();
                }

            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                // This report sends zeros in the state slots instead of the current values.
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, 0, 0, 0, 0, 0, 0, ex.ToString());
                intShowContentId = 1;
                LoadBottomPanelContent();
            }
        }

        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        private bool IsValidURL(string strURL)
        {
            System.Uri uriResult;
            // Relative strings, other schemes such as ftp or file, and null all give false. A bare
            // host name without a scheme is not absolute, so it fails too.
            return System.Uri.TryCreate(strURL, UriKind.Absolute, out uriResult) && (uriResult.Scheme == System.Uri.UriSchemeHttp || uriResult.Scheme == System.Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Shows the image panel and starts downloading the row's WebContentURL;
        /// web_DownloadDataCompleted puts the image in place. An invalid URL makes the Uri
        /// constructor throw, and the outer catch falls back to the app list.
        /// </summary>
        private void ShowImageFromWeb()
        {
            try
            {
                linearLayoutImageView.Visibility = ViewStates.Visible;
                WebClient web = new WebClient();

                // A new WebClient is created for each showing, each with its own completion
                // handler.
                web.DownloadDataCompleted += new DownloadDataCompletedEventHandler(web_DownloadDataCompleted);
                web.DownloadDataAsync(new System.Uri(Convert.ToString(objDR["WebContentURL"])));

                try
                {
                    // One handler serves every row: it opens the ActionURL of the row shown.
                    if (Convert.ToString(objDR["ActionURL"]).Length > 0 && !boolImageClickSet)
                    {
                        boolImageClickSet = true;
                        imageViewDetailDown.Click += (sender, eventArgs) =>
                        {
                            try
                            {
                                if (Convert.ToString(objDR["ActionURL"]).Length > 0)
                                {
                                    BoolGotoNewActivity = true;
                                    Android.Net.Uri uri = Android.Net.Uri.Parse(Convert.ToString(objDR["ActionURL"]));
                                    Intent intent = new Intent(Intent.ActionView, uri);
                                    this.StartActivity(intent);
                                }
                            }
                            catch (Exception ex)
                            {
                                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

                            }
                        };
                    }
                }
                catch (Exception ex)
                {
                    MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                    DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
                intShowContentId = 1;
                LoadBottomPanelContent();
            }
        }

        /// <summary>
        /// On a download error, the app list replaces the image panel. Otherwise the bytes are
        /// decoded here and only the image assignment is posted to the UI thread. Any other error
        /// is ignored, leaving the panel as it is.
        /// </summary>
        private  void web_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    intShowContentId = 1;
                     RunOnUiThread(() =>
                    {
                        LoadBottomPanelContent();
                    });
                }
                else
                {
                    Bitmap bm = BitmapFactory.DecodeByteArray(e.Result, 0, e.Result.Length);

                   
                        RunOnUiThread(() =>
                        {
                            imageViewDetailDown.SetImageBitmap(bm);
                        });
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Start/pause toggle for the start button. Starting recomputes the total time, switches
        /// the icon to pause and creates a countdown timer that first fires after 10 ms. Pausing
        /// goes through Pause with None, so a focus gain never resumes a user pause. Does nothing
        /// before a player exists.
        /// </summary>
        public void PlayPause()
        {
            try
            {
                if (_player != null)
                {
                    if (!_player.IsPlaying)
                    {
                        intTotalHour = _player.Duration / 1000 / 60 / 60;
                        intTotalMin = (_player.Duration / 1000 / 60) % 60;
                        intTotalSec = (_player.Duration / 1000) % 60;

                        _player.Start();
                        buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPause);

                        timerCountDown = new Timer(x =>
                        {
                            timerCountDownTick();
                        }, null, TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(AudioTimerInterval));
                    }
                    else
                    {
                        Pause(AudioFocus.None);
                    }
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }
        /// <summary>
        /// Pauses for the user or for a lost audio focus, and records the reason for RestoreAudio.
        /// </summary>
        public void Pause(AudioFocus focusChange)
        {
            try
            {
                if (_player != null)
                {
                    if (_player.IsPlaying)
                    {
                        // The loss type is kept so that RestoreAudio can decide whether to resume.
                        // If the player was not playing, None is stored instead, so a later gain
                        // does not start audio the user had paused.
                        this.ObjAudioFocus = focusChange;
                        buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPlay);
                        _player.Pause();

                        // Stopping the timer halts label and seek bar updates while paused.
                        if (timerCountDown != null)
                        {
                            timerCountDown.Dispose();
                        }
                    }
                    else
                    {
                        this.ObjAudioFocus = AudioFocus.None;
                    }
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Resume path used by RestoreAudio. It takes the same start steps as PlayPause but never
        /// pauses, and does nothing once leaving or while already playing.
        /// </summary>
        public void Play()
        {
            try
            {
                if (!isBack)
                {
                    if (_player != null)
                    {
                        if (!_player.IsPlaying)
                        {
                            intTotalHour = _player.Duration / 1000 / 60 / 60;
                            intTotalMin = (_player.Duration / 1000 / 60) % 60;
                            intTotalSec = (_player.Duration / 1000) % 60;

                            _player.Start();
                            buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPause);

                            timerCountDown = new Timer(x =>
                            {
                                timerCountDownTick();
                            }, null, TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(AudioTimerInterval));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Handles a focus loss that allows ducking. It saves the music stream volume and mutes
        /// only this player, and it records the change even if nothing was playing.
        /// </summary>
        public void DuckAudio(AudioFocus focusChange)
        {
            try
            {
                // The stream volume is read only when muting; otherwise fCurrentVolume keeps its
                // earlier value.
                if (_player != null && _player.IsPlaying)
                {
                    var audioManager = (AudioManager)GetSystemService(Context.AudioService);
                    this.fCurrentVolume = audioManager.GetStreamVolume(Android.Media.Stream.Music);
                    _player.SetVolume(0, 0);
                }
                this.ObjAudioFocus = focusChange;
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }
        /// <summary>
        /// On any gain, undoes what the recorded loss did: a duck is undone by setting the player
        /// volume, and a full or transient loss resumes through Play. It then records the new
        /// state.
        /// </summary>
        public void RestoreAudio(AudioFocus focusChange)
        {
            try
            {
                if (focusChange == AudioFocus.Gain || focusChange == AudioFocus.GainTransient || focusChange == AudioFocus.GainTransientMayDuck)
                {
                    if (this.ObjAudioFocus == AudioFocus.LossTransientCanDuck && _player != null && _player.IsPlaying)
                    {
                        const long max = 100;

                        // Player volume is log(100 − saved) / log(100). A saved value of 0 gives
                        // 1.0, and 15 gives log 85 / log 100 ≈ 0.965. A higher saved stream volume
                        // gives a slightly lower player volume.
                        var log1 = (float)(Math.Log(max - this.fCurrentVolume) / Math.Log(max));
                        _player.SetVolume(log1, log1);
                    }

                    // Pause records a loss only if audio was playing, so this resumes only
                    // playback that the loss interrupted.
                    if (this.ObjAudioFocus == AudioFocus.Loss || this.ObjAudioFocus == AudioFocus.LossTransient)
                    {
                        Play();
                    }
                }
                this.ObjAudioFocus = focusChange;
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Timer callback; the banner reload must run on the UI thread.
        /// </summary>
        private void timerPlayAdsTick()
        {
            RunOnUiThread(() => { LoadAds(); });
        }
        /// <summary>
        /// Called from each player's Completion handler. Repeat wins over repeat-all, which wins
        /// over play-all; with none ticked the track simply stops. Example, 5 tracks, play-all
        /// ticked on track 4: completions raise PlayAllDone to 2, 3, 4, 5 while playing 5, 1, 2, 3.
        /// The next completion makes it 6 &gt; 5, ending play-all after five tracks.
        /// </summary>
        public void PlayAll()
        {
            try
            {

                if (!isBack)
                {
                    if (checkBoxRepeat.Checked)
                    {
                        if (_player != null)
                        {
                            // Starts the same player again after completion, so the track repeats;
                            // the total time is unchanged and is not recomputed.
                            _player.Start();
                            buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPause);

                            timerCountDown = new Timer(x =>
                            {
                                timerCountDownTick();
                            }, null, TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(AudioTimerInterval));
                        }
                    }
                    else if (checkBoxRepeatAll.Checked)
                    {
                        // Next loads the following track, wrapping to 1. It is started here, since
                        // Next itself does not play.
                        this.Next();
                        if (_player != null)
                        {
                            intTotalHour = _player.Duration / 1000 / 60 / 60;
                            intTotalMin = (_player.Duration / 1000 / 60) % 60;
                            intTotalSec = (_player.Duration / 1000) % 60;

                            _player.Start();
                            buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPause);

                            timerCountDown = new Timer(x =>
                            {
                                timerCountDownTick();
                            }, null, TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(AudioTimerInterval));
                        }
                    }
                    else if (checkBoxPlayAll.Checked)
                    {
                        PlayAllDone += 1;
                        if (PlayAllDone <= this.AudioCount)
                        {
                            this.Next();
                            if (_player != null)
                            {
                                intTotalHour = _player.Duration / 1000 / 60 / 60;
                                intTotalMin = (_player.Duration / 1000 / 60) % 60;
                                intTotalSec = (_player.Duration / 1000) % 60;

                                _player.Start();

                                timerCountDown = new Timer(x =>
                                {
                                    timerCountDownTick();
                                }, null, TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(AudioTimerInterval));
                                buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPause);
                            }
                        }
                        else
                        {
                            // Play-all is finished: the box is unticked, and the Next and Prev
                            // buttons return unless repeat-all is ticked.
                            checkBoxPlayAll.Checked = false;
                            PlayAllStart = 0;
                            if (!checkBoxRepeatAll.Checked)
                            {
                                this.button_Next.Enabled = true;
                                this.button_Prev.Enabled = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Moves to the following track, wrapping from AudioCount to 1 (with 10 tracks, 10 goes to
        /// 1). It pauses and stops the timer first, then PlayNextPrev replaces the player; the new
        /// track is loaded paused.
        /// </summary>
        public void Next()
        {
            try
            {
                if (!isBack)
                {
                    // Needs a loaded player; before the first track exists, nothing moves.
                    if (_player != null)
                    {
                        _player.Pause();
                        if (timerCountDown != null)
                        {
                            timerCountDown.Dispose();
                        }
                        this.NowPlaying += 1;
                        if (this.NowPlaying > AudioCount)
                        {
                            this.NowPlaying = 1;
                        }

                        this.PlayNextPrev();
                    }
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

            }
        }

        /// <summary>
        /// Mirror of Next, but track 1 wraps to AudioCount.
        /// </summary>
        public void Prev()
        {
            try
            {
                if (!isBack)
                {
                    if (_player != null)
                    {
                        _player.Pause();
                        if (timerCountDown != null)
                        {
                            timerCountDown.Dispose();
                        }
                        this.NowPlaying -= 1;
                        if (this.NowPlaying < 1)
                        {
                            this.NowPlaying = AudioCount;
                        }

                        this.PlayNextPrev();
                    }
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

            }
        }

        /// <summary>
        /// Leaves the screen. It sets isBack first so pending ticks and completion callbacks do
        /// nothing, stops all timers and playback, then either shows an interstitial or returns to
        /// MainActivity.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                isBack = true;
                HideAllBottomPanels();
                buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPlay);

                if (timerCountDown != null)
                {
                    timerCountDown.Dispose();
                }

                if (_player != null)
                {
                    _player.Pause();
                }

                if (timerPlayAds != null)
                {
                    timerPlayAds.Dispose();
                }

                if (timerAutoScroll != null)
                {
                    timerAutoScroll.Dispose();
                }

                Random r = new Random();
                // r.Next(10, 20) yields 10 to 19, and 12, 15 and 18 are divisible by 3, so a
                // loaded ad shows 3 times in 10. After the ad closes, OnAdClosed calls back in
                // here.
                if (mInterstitialAd.IsLoaded && r.Next(10, 20) % 3 == 0)
                {
                    mInterstitialAd.Show();
                }
                else
                {
                    Intent intent = new Intent(this, typeof(MainActivity));
                    this.StartActivity(intent);
                    Finish();
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
                // If leaving failed part-way, the player is still paused and disposed.
                try
                {
                    if (_player != null)
                    {
                        _player.Pause();
                        _player.Dispose();
                    }
                }
                catch (Exception exc)
                {
                    DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, exc.ToString());
                }
            }
        }
        /// <summary>
        /// Timer callback; UpdateProgress touches views, so it runs on the UI thread.
        /// </summary>
        private void timerCountDownTick()
        {
            RunOnUiThread(() => { UpdateProgress(); });
        }

        /// <summary>
        /// Loads track NowPlaying: clears the time label, shows the play icon, refreshes the image
        /// view and calls SetAudio. A Completion handler on each new player sends every track end
        /// to PlayAll. On error, it leaves the screen through OnBackPressed.
        /// </summary>
        private void PlayNextPrev()
        {
            try
            {
                if (!isBack)
                {
                    textViewTime.Text = string.Empty;

                    buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPlay);
                    this.RecycleImageView();

                    this.SetAudio();
                    // SetAudio creates a new player each time, so there is one handler per player.
                    // The handler reads the fields as they are when the track ends.
                    _player.Completion += (e, t) =>
                    {
                        buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPlay);
                        if (timerCountDown != null)
                        {
                            timerCountDown.Dispose();
                        }

                        this.PlayAll();
                    };
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
                this.OnBackPressed();
            }
        }

        /// <summary>
        /// Loads resources for NowPlaying. The strings AudioFileN and ImageFileN give file names,
        /// which are lowercased into raw and drawable resource names, and AudioCaptionN becomes the
        /// heading. The old player is released before the new one is created, and the seek bar and
        /// total time are reset to the new length.
        /// </summary>
        private void SetAudio()
        {
            try
            {
                if (!isBack)
                {
                    string AudioFile = GetString(Resources.GetIdentifier("AudioFile" + NowPlaying.ToString(), "string", ApplicationInfo.PackageName));
                    string ImageFile = GetString(Resources.GetIdentifier("ImageFile" + NowPlaying.ToString(), "string", ApplicationInfo.PackageName));

                    textViewHeading.SetText(Resources.GetIdentifier("AudioCaption" + NowPlaying.ToString(), "string", ApplicationInfo.PackageName));
                    imageViewDetail.SetImageResource(Resources.GetIdentifier(ImageFile.ToLower(), "drawable", ApplicationInfo.PackageName));

                    if (_player != null)
                    {
                        _player.Release();
                        _player.Dispose();
                    }

                    _player = MediaPlayer.Create(this, Resources.GetIdentifier(AudioFile.ToLower(), "raw", ApplicationInfo.PackageName));

                    AudioSeekBar.Progress = 0;
                    // The maximum is in milliseconds, matching the CurrentPosition that
                    // UpdateProgress writes and the SeekTo in the seek bar handler.
                    AudioSeekBar.Max = _player.Duration;

                    intTotalHour = _player.Duration / 1000 / 60 / 60;
                    intTotalMin = (_player.Duration / 1000 / 60) % 60;
                    intTotalSec = (_player.Duration / 1000) % 60;

                    GetImageFromImageSource();
                    // Shows the total and a zero position right away, before any timer tick.
                    UpdateProgress();
                }
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());

            }
        }

        /// <summary>
        /// Disposes the managed wrapper of the detail image and looks the same view up again from
        /// the layout, before SetAudio sets a new image.
        /// </summary>
        private void RecycleImageView()
        {
            try
            {
                if (imageViewDetail != null)
                {
                    imageViewDetail.Dispose();
                    imageViewDetail = null;
                }

                imageViewDetail = FindViewById<ImageView>(Resource.Id.imageViewDetail);
            }
            catch (Exception ex)
            {
                MethodBase x = System.Reflection.MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(GetString(Resource.String.CrashLogURLPath), ApplicationInfo.PackageName, x.ReflectedType.Name, x.Name, NowPlaying, 1, checkBoxPlayAll.Checked ? 1 : 0, checkBoxRepeat.Checked ? 1 : 0, checkBoxRepeatAll.Checked ? 1 : 0, isBottomShowing, ex.ToString());
            }
        }

        /// <summary>
        /// Writes total and current time as hours : minutes : seconds without padding, and moves
        /// the seek bar to the position. For example, a 1:02:05 track at 10 minutes 3 seconds shows
        /// 1 : 2 : 5 - 0 : 10 : 3. Errors, such as a player that does not exist yet, are ignored.
        /// </summary>
        private void UpdateProgress()
        {
            try
            {
                if (!isBack)
                {
                    intRemHour = _player.CurrentPosition / 1000 / 60 / 60;
                    intRemMin = (_player.CurrentPosition / 1000 / 60) % 60;
                    intRemSec = (_player.CurrentPosition / 1000) % 60;

                    textViewTime.Text = intTotalHour.ToString() + " : " + intTotalMin.ToString() + " : " + intTotalSec.ToString();
                    textViewTime.Text = textViewTime.Text + " - " + intRemHour.ToString() + " : " + intRemMin.ToString() + " : " + intRemSec.ToString();

                    AudioSeekBar.Progress = _player.CurrentPosition;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reuses the request built in OnCreate.
        /// </summary>
        private void LoadAds()
        {
            objAdView1.LoadAd(objAdRequest1);
        }

        /// <summary>
        /// Builds a fresh request for each load. It is called from OnResume when no ad is loaded
        /// and after an ad is closed.
        /// </summary>
        protected void RequestNewInterstitial()
        {
            AdRequest interstitialAdRequest = new AdRequest.Builder().Build();
            mInterstitialAd.LoadAd(interstitialAdRequest);
        }

        /// <summary>
        /// Pauses the banner with the activity; OnResume resumes it.
        /// </summary>
        protected override void OnPause()
        {
            if (objAdView1 != null)
            {
                objAdView1.Pause();
            }
            base.OnPause();
        }

        /// <summary>
        /// Also performs the first interstitial load, since OnCreate only creates the ad object.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (objAdView1 != null)
            {
                objAdView1.Resume();
            }
            if (!mInterstitialAd.IsLoaded)
            {
                RequestNewInterstitial();
            }
        }

        /// <summary>
        /// Destroys the banner and releases the player's native resources.
        /// </summary>
        protected override void OnDestroy()
        {
            if (objAdView1 != null)
            {
                objAdView1.Destroy();
            }
            if (_player != null)
            {
                _player.Release();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Resumes what an interstitial interrupted. If isBack is set, it continues the back
        /// navigation; otherwise it loads a new ad and performs the Next or Prev stored in
        /// PrevNext.
        /// </summary>
        private class AdListener : Android.Gms.Ads.AdListener
        {
            DetailActivity that;
            public AdListener(DetailActivity t)
            {
                that = t;
            }

            public override void OnAdClosed()
            {
                if (that.isBack)
                {
                    // Runs OnBackPressed again. Its random draw can show another loaded ad;
                    // otherwise it goes to MainActivity.
                    that.OnBackPressed();
                }
                else
                {
                    // Requests the next ad before moving; with PrevNext still 0, no move follows.
                    that.RequestNewInterstitial();
                    if (that.PrevNext == 1)
                    {
                        that.Next();
                    }
                    if (that.PrevNext == -1)
                    {
                        that.Prev();
                    }
                }
            }
        }

        /// <summary>
        /// Next button: records direction 1 and pauses. With a loaded ad it shows the ad 3 times in
        /// 10 and leaves the move to OnAdClosed; otherwise it moves at once.
        /// </summary>
        private class button_NextOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            DetailActivity that;

            public button_NextOnClickListener(DetailActivity t)
            {
                that = t;
            }

            public void OnClick(View v)
            {
                that.PrevNext = 1;

                if (that._player != null)
                {
                    that._player.Pause();
                }

                Random r = new Random();
                if (that.mInterstitialAd.IsLoaded && r.Next(10, 20) % 3 == 0)
                {
                    that.mInterstitialAd.Show();
                }
                else
                {
                    that.Next();
                }
            }
        }

        /// <summary>
        /// Prev button: same as the Next button, with direction -1.
        /// </summary>
        private class button_PrevOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            DetailActivity that;

            public button_PrevOnClickListener(DetailActivity t)
            {
                that = t;
            }

            public void OnClick(View v)
            {
                that.PrevNext = -1;

                if (that._player != null)
                {
                    that._player.Pause();
                }

                Random r = new Random();
                if (that.mInterstitialAd.IsLoaded && r.Next(10, 20) % 3 == 0)
                {
                    that.mInterstitialAd.Show();
                }
                else
                {
                    that.Prev();
                }
            }
        }
    }
}
