// Stand-in for Google's mobile ads library (Android.Gms.Ads), an ad service that cannot be had
// here: banners count their requests, and an interstitial is "shown" as a printed line and closed
// at once, as a user closing it.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdView : ViewGroup
    {
        int requests;

        public void LoadAd(AdRequest request)
        {
            requests++;
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Destroy()
        {
        }

        internal override IEnumerable<string> State()
        {
            foreach (var s in base.State())
                yield return s;
            yield return "requests=" + requests;
        }
    }

    public class AdListener : Java.Lang.Object
    {
        public virtual void OnAdClosed()
        {
        }
    }

    public class InterstitialAd : Java.Lang.Object
    {
        readonly Context context;

        public InterstitialAd(Context context)
        {
            this.context = context;
        }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
        }

        public void Show()
        {
            if (!IsLoaded)
                return;
            IsLoaded = false;
            context.Device.Out.WriteLine("interstitial shown");
            context.Device.Post(() => AdListener?.OnAdClosed());
        }
    }
}
