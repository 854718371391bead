// Stand-in for the Android host (Xamarin's Mono.Android): activities, contexts, intents, the
// app's resources and Java's base object, with only the members the app calls. It runs the app on
// AndroidStandIn.Device, not on Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidStandIn;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposing releases nothing here, whereas Xamarin's Java.Lang.Object frees its reference
        /// to the Java peer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcMediaPause = 17301539;
            public const int IcMediaPlay = 17301540;
            public const int ScreenBackgroundLightTransparent = 17301674;
            public const int DialogHoloLightFrame = 17301683;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources: ids from the app's Resource class (found through its
    /// ResourceDesigner attribute) and files from the Resources folder beside the app assembly.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal readonly Dictionary<int, string> Strings = new Dictionary<int, string>();
        readonly string folder;

        internal Resources(Assembly app, string folder)
        {
            this.folder = folder;
            var designer = app.GetCustomAttribute<ResourceDesignerAttribute>();
            foreach (var type in app.GetType(designer.FullName, true).GetNestedTypes())
            {
                var map = ids[type.Name] = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    map[field.Name] = (int)field.GetValue(null);
                    names[map[field.Name]] = field.Name;
                }
            }
            foreach (var element in XDocument.Load(Path.Combine(folder, "values", "Strings.xml")).Root.Elements("string"))
            {
                int id = GetIdentifier((string)element.Attribute("name"), "string", null);
                if (id != 0)
                    Strings[id] = element.Value;
            }
        }

        /// <summary>
        /// The metrics are fixed (1080 by 1920 pixels, density 2), whereas Android reports the real
        /// display. A ListView height of 100dp therefore always inflates to 200 pixels.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 2 };

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // defPackage is ignored here and names match ignoring case. Android looks in
            // defPackage when the name carries no package, and matches names exactly.
            return ids.TryGetValue(defType, out var map) && map.TryGetValue(name, out var id) ? id : 0;
        }

        public string GetString(int id)
        {
            if (Strings.TryGetValue(id, out var value))
                return value;
            throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        internal string NameOf(int id)
        {
            return names.TryGetValue(id, out var name) ? name : null;
        }

        /// <summary>The file of a drawable, layout or raw resource, matched by name ignoring case.</summary>
        internal string FileOf(int id, string type)
        {
            string name = NameOf(id), dir = Path.Combine(folder, type);
            if (name == null || !Directory.Exists(dir))
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return Directory.GetFiles(dir).First(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal readonly string Folder;

        internal AssetManager(string folder)
        {
            Folder = folder;
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";

        internal Device Device;

        public Resources Resources => Device.Resources;
        public AssetManager Assets => Device.Assets;
        public ApplicationInfo ApplicationInfo => Device.ApplicationInfo;

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            // Only the audio service exists here; any other name gives null, whereas Android
            // returns its service for each known name.
            return name == AudioService ? Device.AudioManager : null;
        }

        public void StartActivity(Intent intent)
        {
            Device.StartActivity(intent);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        NewTask = 268435456
    }

    public class ActivityNotFoundException : Exception
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        internal System.Type Component;
        internal Android.Net.Uri Data;
        internal string Action, MimeType;
        internal Intent Target;

        public Intent()
        {
        }

        public Intent(Context packageContext, System.Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent { Action = ActionChooser, Target = target }.PutExtra(ExtraTitle, title);
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            MimeType = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            // The flags are dropped and the intent is returned unchanged, whereas Android's Intent
            // stores them and they change how the activity starts.
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out var value) ? value : null;
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        internal View Content;

        public Intent Intent { get; set; }

        /// <summary>The activity's label, as Android titles an activity by default.</summary>
        public string Title
        {
            get
            {
                string label = GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
                return label != null && label.StartsWith("@string/") ? GetString(Resources.GetIdentifier(label.Substring(8), "string", null)) : label;
            }
        }

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            Device.Finish(this);
        }

        public void FinishAffinity()
        {
            Device.FinishAll();
        }

        public void SetContentView(int layoutResID)
        {
            Content = LayoutInflater.Inflate(layoutResID, null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Content?.FindViewById(id);
        }

        public void RunOnUiThread(Action action)
        {
            Device.RunOnUiThread(action);
        }

        /// <summary>
        /// OnCreate always gets null here, as on a first start. Android passes the saved Bundle
        /// when it recreates an activity.
        /// </summary>
        internal void Create() => OnCreate(null);
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Destroy() => OnDestroy();
    }
}
