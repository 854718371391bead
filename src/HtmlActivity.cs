/*
 * Shows a language-specific HTML page in a WebView while playing a numbered series of bundled
 * audio tracks. It offers play/pause, seek, next and previous, an elapsed-time display, a banner
 * ad reloaded on a timer and an occasional interstitial. NowPlaying (1 to itemCount) picks the
 * track; PlayNextPrev and SetAudio replace _player for each track and leave it stopped until play
 * is pressed. Pause, Play, DuckAudio and RestoreAudio take AudioFocus values and share
 * ObjAudioFocus to decide whether to resume. When Next, Prev or Back shows an interstitial, the
 * action waits, and AdListener.OnAdClosed completes it using PrevNext and isBack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Gms.Ads;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Threading;
using System.Reflection;

namespace DrateRo.WelriTec
{
    /// <summary>
    /// Declaring orientation and screen-size changes keeps this instance, with its player and
    /// timers, alive on rotation instead of recreating the activity.
    /// </summary>
    [Activity(Label = "@string/ApplicationName", Icon = "@drawable/icon", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@android:style/Theme.DeviceDefault.NoActionBar")]
    public class HtmlActivity : Activity
    {
        /// <summary>
        /// playAudio is handed to nMan.RequestAudioResources in OnCreate.
        /// </summary>
        private NotificationManager nMan = new NotificationManager();
        private PlayAudio playAudio = new PlayAudio();
        WebView webView1;
        Button buttonStart;
        Button button_ff;
        Button button_rew;
        TextView textViewTime;
        Button button_Next, button_Prev;
        MediaPlayer _player;
        /// <summary>
        /// The Rem fields are filled by UpdateProgress from the player's current position; the
        /// Total fields come from the duration when playback starts.
        /// </summary>
        int intRemHour, intRemMin, intRemSec;
        int intTotalHour, intTotalMin, intTotalSec;
        /// <summary>
        /// 1-based track number, which Next and Prev wrap within 1 to itemCount.
        /// </summary>
        int NowPlaying;
        /// <summary>
        /// Milliseconds added or subtracted by the forward and rewind buttons.
        /// </summary>
        int AudioSkipDuration;
        /// <summary>
        /// Period, in milliseconds, of the countdown timer that refreshes textViewTime.
        /// </summary>
        int AudioTimerInterval;
        AdView objAdView1;
        AdRequest objAdRequest1;
        InterstitialAd mInterstitialAd;
        TextView textViewHeading;
        /// <summary>
        /// Set by OnBackPressed, so that closing an interstitial leaves the screen instead of
        /// changing track.
        /// </summary>
        bool isBack;
        /// <summary>
        /// Direction of the last track request: 1 for next, -1 for previous, 0 before any request.
        /// OnAdClosed uses it to finish a move deferred by an ad.
        /// </summary>
        int PrevNext;
        System.Threading.Timer timerCountDown;
        private int itemCount;
        int LanguageID;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.HtmlScreenLayout);
                textViewTime = FindViewById<TextView>(Resource.Id.textViewTime);
                textViewTime.Typeface = Typeface.CreateFromAsset(Assets, "TimmanaRegular.ttf");
                buttonStart = FindViewById<Button>(Resource.Id.buttonStart);
                button_ff = FindViewById<Button>(Resource.Id.button_ff);
                button_rew = FindViewById<Button>(Resource.Id.button_rew);
                button_Next = FindViewById<Button>(Resource.Id.imageButton_Next);
                button_Prev = FindViewById<Button>(Resource.Id.imageButton_Prev);
                textViewHeading = FindViewById<TextView>(Resource.Id.textViewHeading);
                objAdView1 = FindViewById<AdView>(Resource.Id.adView1);
                webView1 = FindViewById<WebView>(Resource.Id.webView1);                

                objAdRequest1 = new AdRequest.Builder().Build();
                objAdView1.LoadAd(objAdRequest1);
                mInterstitialAd = new InterstitialAd(this);
                mInterstitialAd.AdUnitId = GetString(Resource.String.Admob_Interstitial_UnitID);
                // These counts and intervals are numeric string resources. A non-numeric value
                // throws, and the outer catch reports it.
                itemCount = Convert.ToInt32(GetString(Resource.String.ContentCount));
                AudioSkipDuration = Convert.ToInt32(GetString(Resource.String.AudioSkipDuration));
                AudioTimerInterval = Convert.ToInt32(GetString(Resource.String.AudioTimerInterval));
                mInterstitialAd.AdListener = new AdListener(this);

                isBack = false;

                webView1.SetWebChromeClient(new WebChromeClient());
                webView1.SetWebViewClient(new WebViewClient());

                webView1.Settings.JavaScriptEnabled = true;
                webView1.Settings.SetSupportZoom(true);
                webView1.Settings.BuiltInZoomControls = true;

                Int32 intPlayAdsInterval = Convert.ToInt32(GetString(Resource.String.LMAdsPlaybackAudioInterval));
                // The first banner reload comes after 5 seconds, then one every intPlayAdsInterval
                // seconds. Callbacks arrive on a thread-pool thread, so timerCallbackPlayAds
                // switches to the UI thread.
                timerPlayAds = new System.Threading.Timer(timerCallbackPlayAds, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(intPlayAdsInterval));

                // Both static fields are assigned before RequestAudioResources is called.
                NotificationManager.audioManager = ((AudioManager)this.GetSystemService(AudioService));
                NotificationManager.HtmlActivity1 = this;
                nMan.RequestAudioResources(playAudio);
                NowPlaying = 1;
                try
                {
                    // A missing LanguageID extra falls back to 102, which selects the HtmlFile102
                    // string resource in SetLanguage.
                    LanguageID = Convert.ToInt32(Intent.GetStringExtra("LanguageID") ?? "102");
                }
                catch (InvalidCastException)
                {
                    LanguageID = 102;
                }

                try
                {
                    button_Next.SetOnClickListener(new button_NextOnClickListener(this));
                    button_Prev.SetOnClickListener(new button_PrevOnClickListener(this));

                    // Loads track 1; PlayNextPrev gives each new player its Completion handler.
                    PlayNextPrev();
                    SetLanguage();

                    buttonStart.Click += delegate
                    {
                        PlayPause();
                    };
                    button_ff.Click += delegate
                    {
                        // Seeking works only while playing. For example, at 30000 ms with a 10000
                        // ms skip, playback jumps to 40000 ms.
                        if (_player.IsPlaying == true)
                            _player.SeekTo(_player.CurrentPosition + AudioSkipDuration);
                    };
                    button_rew.Click += delegate
                    {
                        if (_player.IsPlaying == true)
                            _player.SeekTo(_player.CurrentPosition - AudioSkipDuration);
                    };
                }
                catch (System.Exception ex)
                {
                    // A failure while wiring the player or buttons is reported, then the screen is
                    // left through OnBackPressed.
                    MethodBase methodBase = MethodInfo.GetCurrentMethod();
                    DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName,  methodBase.ReflectedType.Name,  methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
                    OnBackPressed();
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        public void PlayPause()
        {
            try
            {
                if (_player != null)
                {
                    if (_player.IsPlaying == false)
                    {
                        // Splits the duration in milliseconds. For 3725000: 3725 seconds gives 1
                        // hour, 62 % 60 = 2 minutes and 3725 % 60 = 5 seconds.
                        intTotalHour = _player.Duration / 1000 / 60 / 60;
                        intTotalMin = _player.Duration / 1000 / 60 % 60;
                        intTotalSec = _player.Duration / 1000 % 60;
                        _player.Start();
                        buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPause);
                        // The first tick comes after 10 ms, then one every AudioTimerInterval.
                        // Pausing, changing track and completion dispose this timer.
                        timerCountDown = new System.Threading.Timer(timerCallbackCountDown, null, TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(AudioTimerInterval));
                    }
                    else
                    {
                        // A user pause records AudioFocus.None, so a later focus gain in
                        // RestoreAudio does not restart playback.
                        Pause(AudioFocus.None);
                    }
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        private void timerCallbackCountDown(Object x)
        {
            this.RunOnUiThread(() => UpdateProgress());
        }
        /// <summary>
        /// Records the focus reason only when it actually stops playback. If already paused, the
        /// focus state is reset to None, so a later gain does not resume a track the user had
        /// stopped.
        /// </summary>
        public void Pause(AudioFocus focusChange)
        {
            try
            {
                if (_player != null)
                {
                    if (_player.IsPlaying == true)
                    {
                        ObjAudioFocus = focusChange;
                        buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPlay);
                        _player.Pause();
                        if (timerCountDown != null)
                        {
                            timerCountDown.Dispose();
                        }
                    }
                    else
                    {
                        ObjAudioFocus = AudioFocus.None;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        /// <summary>
        /// Same start path as PlayPause but never pauses, so RestoreAudio can call it without
        /// toggling.
        /// </summary>
        public void Play()
        {
            try
            {
                if (_player != null)
                {
                    if (_player.IsPlaying == false)
                    {
                        intTotalHour = _player.Duration / 1000 / 60 / 60;
                        intTotalMin = _player.Duration / 1000 / 60 % 60;
                        intTotalSec = _player.Duration / 1000 % 60;
                        _player.Start();
                        buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPause);
                        timerCountDown = new System.Threading.Timer(timerCallbackCountDown, null, TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(AudioTimerInterval));
                    }
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        /// <summary>
        /// ObjAudioFocus is the last focus value seen; RestoreAudio compares it with the incoming
        /// gain. fCurrentVolume is the music stream volume captured when ducking.
        /// </summary>
        AudioFocus ObjAudioFocus;
        float fCurrentVolume;
        /// <summary>
        /// Ducking mutes the player entirely rather than lowering it, and saves the stream volume
        /// for RestoreAudio. The focus value is recorded even when nothing is playing.
        /// </summary>
        public void DuckAudio(AudioFocus focusChange)
        {
            try
            {
                if (_player != null)
                {
                    if (_player.IsPlaying == true)
                    {
                        AudioManager audioManager = ((AudioManager)this.GetSystemService(AudioService));
                        fCurrentVolume = audioManager.GetStreamVolume(Android.Media.Stream.Music);
                        _player.SetVolume(0f, 0f);
                    }
                }
                ObjAudioFocus = focusChange;
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        /// <summary>
        /// Only the three gain values act; any other value is simply stored as the new state at the
        /// end.
        /// </summary>
        public void RestoreAudio(AudioFocus focusChange)
        {
            try
            {
                switch (focusChange)
                {
                    case AudioFocus.GainTransientMayDuck:
                    case AudioFocus.GainTransient:
                    case AudioFocus.Gain:
                        if (ObjAudioFocus == AudioFocus.LossTransientCanDuck)//ducked case
                        {
                            if (_player != null)
                            {
                                if (_player.IsPlaying == true)
                                {
                                    int max = 100;
                                    // Maps the saved stream volume to a player gain. For a volume
                                    // of 10: log(90) / log(100) is about 4.500 / 4.605, which
                                    // gives 0.977.
                                    float log1 = (float)(Math.Log(max - fCurrentVolume) / Math.Log(max));
                                    _player.SetVolume(log1, log1);
                                }
                            }
                        }
                        // Playback is resumed only after a transient or full loss. Ducking and
                        // user pauses are handled above or ignored.
                        if (ObjAudioFocus == AudioFocus.LossTransient || ObjAudioFocus == AudioFocus.Loss)//Resume
                        {
                            Play();
                        }
                        break;
                }
                ObjAudioFocus = focusChange;
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        public void SetLanguage()
        {
            try
            {
                // Looks up the string resource named HtmlFile plus the language id and loads its
                // value as the page URL. An unknown name yields id 0, and GetString then throws
                // into the catch.
                int ResourceID = this.Resources.GetIdentifier("HtmlFile" + LanguageID.ToString(), "string", this.ApplicationInfo.PackageName);
                webView1.LoadUrl(GetString(ResourceID));
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        Timer timerPlayAds;
        /// <summary>
        /// Timer callbacks run off the UI thread, so the banner reload is posted to it.
        /// </summary>
        private void timerCallbackPlayAds(Object x)
        {
            this.RunOnUiThread(() => LoadAds());
        }
        /// <summary>
        /// Completes whatever an interstitial interrupted: leaving the screen when isBack is set,
        /// otherwise loading the next interstitial and moving the track in the PrevNext direction.
        /// </summary>
        class AdListener : Android.Gms.Ads.AdListener
        {
            HtmlActivity that;
            public AdListener(HtmlActivity t)
            {
                that = t;
            }
            public override void OnAdClosed()
            {
                if (that.isBack == true)
                {
                    // Runs the back handling again, which goes to MainActivity unless another
                    // loaded interstitial is shown first.
                    that.OnBackPressed();
                }
                else
                {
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
        private class button_NextOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            HtmlActivity that;
            public button_NextOnClickListener(HtmlActivity t) { that = t; }
            public void OnClick(View v)
            {
                // The direction is set first, so OnAdClosed knows which way to move after an ad.
                that.PrevNext = 1;
                if (that._player != null)
                {
                    // The player is paused immediately, so audio stops while an ad may be shown.
                    that._player.Pause();
                }
                Random random = new Random();
                // random.Next(10, 20) yields 10 to 19, and only 12, 15 and 18 are divisible by 3.
                // A loaded interstitial is therefore shown about 3 times in 10.
                if (that.mInterstitialAd.IsLoaded == true && random.Next(10, 20) % 3 == 0)
                {
                    that.mInterstitialAd.Show();
                }
                else
                {
                    that.Next();
                }
            }
        }
        private class button_PrevOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            HtmlActivity that;
            public button_PrevOnClickListener(HtmlActivity t) { that = t; }
            public void OnClick(View v)
            {
                that.PrevNext = -1;
                if (that._player != null)
                {
                    that._player.Pause();
                }
                Random random = new Random();
                if (that.mInterstitialAd.IsLoaded == true && random.Next(10, 20) % 3 == 0)
                {
                    that.mInterstitialAd.Show();
                }
                else
                {
                    that.Prev();
                }
            }
        }
        /// <summary>
        /// Does nothing when no player exists. After the last track it wraps: with itemCount 5,
        /// NowPlaying 5 becomes 1.
        /// </summary>
        public void Next()
        {
            try
            {
                if (_player != null)
                {
                    _player.Pause();
                    if (timerCountDown != null)
                    {
                        timerCountDown.Dispose();
                    }
                    // SetAudio releases the old player before it loads the new track.
                    NowPlaying = NowPlaying + 1;
                    if (NowPlaying > itemCount)
                    {
                        NowPlaying = 1;
                    }
                    PlayNextPrev();
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        public void Prev()
        {
            try
            {
                if (_player != null)
                {
                    _player.Pause();
                    if (timerCountDown != null)
                    {
                        timerCountDown.Dispose();
                    }
                    NowPlaying = NowPlaying - 1;
                    // Going back from track 1 wraps to the last track, itemCount.
                    if (NowPlaying < 1)
                    {
                        NowPlaying = itemCount;
                    }
                    PlayNextPrev();
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        /// <summary>
        /// Stops the countdown, playback and the banner timer. It then either shows an
        /// interstitial, leaving OnAdClosed to call this method again, or opens MainActivity and
        /// finishes. The base back handling is never called.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                isBack = true;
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
                
                Random random = new Random();
                if (mInterstitialAd.IsLoaded == true && random.Next(10, 20) % 3 == 0)
                {
                    mInterstitialAd.Show();
                }
                else
                {
                    Intent Mainintent = new Intent(this, typeof(MainActivity));
                    this.StartActivity(Mainintent);
                    Finish();
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        /// <summary>
        /// Loads the track numbered NowPlaying without starting it and resets the play icon. A
        /// failure here exits the screen through OnBackPressed.
        /// </summary>
        private void PlayNextPrev()
        {
            try
            {
                try
                {
                    // SetAudio then writes the track caption into this view, so the caption shows
                    // until the first countdown tick replaces it.
                    textViewTime.Text = string.Empty;
                    buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPlay);
                    SetAudio();
                    if (_player != null)
                    {
                        // Each new MediaPlayer needs its own handler, because the previous player
                        // is released. At the end of a track, the play icon returns and the
                        // countdown stops.
                        _player.Completion += delegate
                        {
                            buttonStart.SetBackgroundResource(Android.Resource.Drawable.IcMediaPlay);
                            if (timerCountDown != null) timerCountDown.Dispose();
                        };
                    }
                }
                catch (System.Exception ex)
                {
                    OnBackPressed();
                }
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        private void SetAudio()
        {
            try
            {
                // The string resource AudioFile plus the track number holds a raw resource name.
                // It is lower-cased because raw resource names are lower case.
                string AudioFile = GetString(Resources.GetIdentifier("AudioFile" + NowPlaying.ToString(), "string", this.ApplicationInfo.PackageName));
                textViewTime.SetText(Resources.GetIdentifier("AudioCaption" + NowPlaying.ToString(), "string", this.ApplicationInfo.PackageName));
                if (_player != null)
                {
                    // The previous player is released before its replacement is created, so only
                    // one holds audio resources.
                    _player.Release();
                }
                // MediaPlayer.Create returns null when creation fails, which is why callers test
                // _player for null.
                _player = MediaPlayer.Create(this, Resources.GetIdentifier(AudioFile.ToLower(), "raw", this.ApplicationInfo.PackageName));
            }
            catch (System.Exception ex)
            {
                MethodBase methodBase = MethodInfo.GetCurrentMethod();
                DevotionalHelperClass.ReportError(Resources.GetString(Resource.String.ApplicationName), this.ApplicationInfo.PackageName, methodBase.ReflectedType.Name, methodBase.Name, NowPlaying, 0, 0, 0, 0, 0, ex.ToString());
            }
        }
        /// <summary>
        /// Writes the total time, then the current position, as "hours : minutes : seconds - hours
        /// : minutes : seconds", for example "1 : 2 : 5 - 0 : 0 : 42". Exceptions are ignored so a
        /// timer tick never reports.
        /// </summary>
        private void UpdateProgress()
        {
            try
            {
                intRemHour = _player.CurrentPosition / 1000 / 60 / 60;
                intRemMin = _player.CurrentPosition / 1000 / 60 % 60;
                intRemSec = _player.CurrentPosition / 1000 % 60;
                textViewTime.Text = intTotalHour.ToString() + " : " + intTotalMin.ToString() + " : " + intTotalSec.ToString();
                textViewTime.Text += " - " + intRemHour.ToString() + " : " + intRemMin.ToString() + " : " + intRemSec.ToString();
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Reuses the request built in OnCreate for each banner refresh.
        /// </summary>
        private void LoadAds()
        {
            objAdView1.LoadAd(objAdRequest1);
        }
        /// <summary>
        /// Requests a fresh interstitial. A shown ad cannot be shown again, so this runs after each
        /// close.
        /// </summary>
        protected void RequestNewInterstitial()
        {
            AdRequest adRequest = new AdRequest.Builder().Build();
            mInterstitialAd.LoadAd(adRequest);
        }
        protected override void OnPause()
        {
            if (objAdView1 != null)
            {
                objAdView1.Pause();
            }
            base.OnPause();
        }
        /// <summary>
        /// OnCreate only sets the interstitial's unit id, so the first interstitial load happens
        /// here, and reloads happen on any later resume with none loaded.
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
        /// Frees the banner, both timers and the player when the activity is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            if (objAdView1 != null)
            {
                objAdView1.Destroy();
            }
            if (timerCountDown != null)
            {
                timerCountDown.Dispose();
            }
            if (timerPlayAds != null)
            {
                timerPlayAds.Dispose();
            }
            if (_player != null)
            {
                _player.Release();
            }
            base.OnDestroy();
        }
    }
}
