// Xamarin.Android's generated resource ids for the files under Resources/, as an aapt build
// numbers them; the app reads them through Resource.<Type>.<Name>.
[assembly: global::Android.Runtime.ResourceDesignerAttribute("DrateRo.WelriTec.Resource", IsApplication = true)]

namespace DrateRo.WelriTec
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int App300 = 0x7f020000;
            public const int App301 = 0x7f020001;
            public const int App700 = 0x7f020002;
            public const int App701 = 0x7f020003;
            public const int AppMore = 0x7f020004;
            public const int AppRate = 0x7f020005;
            public const int AppShare = 0x7f020006;
            public const int Icon = 0x7f020007;
            public const int Page102 = 0x7f020008;
            public const int Page103 = 0x7f020009;
            public const int TitleBackground1 = 0x7f02000a;
            public const int Track1 = 0x7f02000b;
            public const int Track1Small = 0x7f02000c;
            public const int Track2 = 0x7f02000d;
            public const int Track2Small = 0x7f02000e;
            public const int Track3 = 0x7f02000f;
            public const int Track3Small = 0x7f020010;
        }

        public partial class Id
        {
            public const int adView = 0x7f070000;
            public const int adView1 = 0x7f070001;
            public const int AudioSeekBar = 0x7f070002;
            public const int button_ff = 0x7f070003;
            public const int button_Next = 0x7f070004;
            public const int button_Prev = 0x7f070005;
            public const int button_rew = 0x7f070006;
            public const int buttonStart = 0x7f070007;
            public const int checkBoxPlayAll = 0x7f070008;
            public const int checkBoxRepeat = 0x7f070009;
            public const int checkBoxRepeatAll = 0x7f07000a;
            public const int imageButton_Next = 0x7f07000b;
            public const int imageButton_Prev = 0x7f07000c;
            public const int imageViewDetail = 0x7f07000d;
            public const int imageViewDetailDown = 0x7f07000e;
            public const int imageViewType = 0x7f07000f;
            public const int linearLayout2 = 0x7f070010;
            public const int linearLayout7 = 0x7f070011;
            public const int linearLayoutAllApps = 0x7f070012;
            public const int linearLayoutImageView = 0x7f070013;
            public const int linearLayoutMain = 0x7f070014;
            public const int linearLayoutWebView = 0x7f070015;
            public const int listView = 0x7f070016;
            public const int listView_HomeScreen = 0x7f070017;
            public const int mainLayout = 0x7f070018;
            public const int textView_Heading = 0x7f070019;
            public const int textViewHeading = 0x7f07001a;
            public const int textViewLanguageID = 0x7f07001b;
            public const int textViewMoreDevotionalHeading = 0x7f07001c;
            public const int textViewMoretDevotional = 0x7f07001d;
            public const int textViewSubHeading = 0x7f07001e;
            public const int textViewTime = 0x7f07001f;
            public const int webView1 = 0x7f070020;
        }

        public partial class Layout
        {
            public const int DetailLayout = 0x7f030000;
            public const int HomeScreenRows = 0x7f030001;
            public const int HtmlScreenLayout = 0x7f030002;
            public const int liststyle = 0x7f030003;
            public const int Main = 0x7f030004;
            public const int RequestAndAppsListLayout = 0x7f030005;
            public const int SpecialMoreApps = 0x7f030006;
        }

        public partial class Raw
        {
            public const int Track1 = 0x7f040000;
            public const int Track2 = 0x7f040001;
            public const int Track3 = 0x7f040002;
        }

        public partial class String
        {
            public const int AD_Refresh_Duration = 0x7f050000;
            public const int Admob_Interstitial_UnitID = 0x7f050001;
            public const int AdTimerInterval = 0x7f050002;
            public const int AppCaption201 = 0x7f050003;
            public const int AppCaption202 = 0x7f050004;
            public const int AppCaption203 = 0x7f050005;
            public const int AppCaption300 = 0x7f050006;
            public const int AppCaption301 = 0x7f050007;
            public const int AppCaption700 = 0x7f050008;
            public const int AppCaption701 = 0x7f050009;
            public const int AppIcon201 = 0x7f05000a;
            public const int AppIcon202 = 0x7f05000b;
            public const int AppIcon203 = 0x7f05000c;
            public const int AppIcon300 = 0x7f05000d;
            public const int AppIcon301 = 0x7f05000e;
            public const int AppIcon700 = 0x7f05000f;
            public const int AppIcon701 = 0x7f050010;
            public const int ApplicationInterstitialAdID = 0x7f050011;
            public const int ApplicationName = 0x7f050012;
            public const int AppPkgName201 = 0x7f050013;
            public const int AppPkgName202 = 0x7f050014;
            public const int AppPkgName203 = 0x7f050015;
            public const int AppPkgName300 = 0x7f050016;
            public const int AppPkgName301 = 0x7f050017;
            public const int AppPkgName700 = 0x7f050018;
            public const int AppPkgName701 = 0x7f050019;
            public const int AudioCaption1 = 0x7f05001a;
            public const int AudioCaption102 = 0x7f05001b;
            public const int AudioCaption103 = 0x7f05001c;
            public const int AudioCaption2 = 0x7f05001d;
            public const int AudioCaption3 = 0x7f05001e;
            public const int AudioCount = 0x7f05001f;
            public const int AudioFile1 = 0x7f050020;
            public const int AudioFile2 = 0x7f050021;
            public const int AudioFile3 = 0x7f050022;
            public const int AudioSkipDuration = 0x7f050023;
            public const int AudioTimerInterval = 0x7f050024;
            public const int ContentCount = 0x7f050025;
            public const int CrashLogURLPath = 0x7f050026;
            public const int DefaultServiceURL = 0x7f050027;
            public const int DevotionalApplicationId = 0x7f050028;
            public const int DevotionalCount = 0x7f050029;
            public const int FromPlayStoreAppEnd = 0x7f05002a;
            public const int html_DevotionalCount = 0x7f05002b;
            public const int htmlDocumentsPresent = 0x7f05002c;
            public const int HtmlFile102 = 0x7f05002d;
            public const int HtmlFile103 = 0x7f05002e;
            public const int idAppBegin_Malayalam = 0x7f05002f;
            public const int idAppEnd_Creation = 0x7f050030;
            public const int idAppEnd_Malayalam = 0x7f050031;
            public const int ImageFile1 = 0x7f050032;
            public const int ImageFile2 = 0x7f050033;
            public const int ImageFile3 = 0x7f050034;
            public const int ImageFileSmall1 = 0x7f050035;
            public const int ImageFileSmall102 = 0x7f050036;
            public const int ImageFileSmall103 = 0x7f050037;
            public const int ImageFileSmall2 = 0x7f050038;
            public const int ImageFileSmall3 = 0x7f050039;
            public const int InterstitialAd_AdUnitId = 0x7f05003a;
            public const int LMAdsPlaybackAudioInterval = 0x7f05003b;
            public const int OurPlayStoreAppStart = 0x7f05003c;
            public const int ProjectID = 0x7f05003d;
            public const int ProjectName = 0x7f05003e;
            public const int WebServiceURL = 0x7f05003f;
        }
    }
}
