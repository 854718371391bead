// Stand-in for the Android device that hosts the app: one UI thread that runs every activity
// callback, post and user command in order, the activity stack, layout inflation, the typed user
// commands and a text print of the foreground screen. Not an emulator: nothing is drawn or heard.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Media;
using Android.Views;
using Android.Widget;

namespace AndroidStandIn
{
    public class Device
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, System.Type> ViewTypes = typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t)).ToDictionary(t => t.Name);

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread ui;
        readonly Assembly app;
        readonly List<Activity> stack = new List<Activity>();
        internal readonly List<MediaPlayer> Players = new List<MediaPlayer>();
        internal readonly Resources Resources;
        internal readonly AssetManager Assets;
        internal readonly ApplicationInfo ApplicationInfo;
        internal readonly AudioManager AudioManager = new AudioManager();
        public readonly TextWriter Out;

        /// <summary>Loads the app's resources, assets and manifest from beside its assembly.</summary>
        public Device(Assembly app, TextWriter output)
        {
            this.app = app;
            Out = TextWriter.Synchronized(output);
            string dir = Path.GetDirectoryName(new Uri(app.CodeBase).LocalPath);
            Resources = new Resources(app, Path.Combine(dir, "Resources"));
            Assets = new AssetManager(Path.Combine(dir, "Assets"));
            ApplicationInfo = new ApplicationInfo { PackageName = (string)XDocument.Load(Path.Combine(dir, "Properties", "AndroidManifest.xml")).Root.Attribute("package") };
            ui = new Thread(() =>
            {
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // An uncaught exception on the UI thread is printed and the next queued
                        // action still runs. On Android the same exception ends the app's process.
                        Out.WriteLine("crash: " + e);
                    }
                }
            }) { IsBackground = true, Name = "UI" };
            ui.Start();
        }

        public bool Ended => queue.IsAddingCompleted;
        public Activity Foreground => stack.LastOrDefault();

        internal void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // The app has ended; nothing runs any more.
            }
        }

        internal void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == ui)
                action();
            else
                Post(action);
        }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        void Invoke(Action action)
        {
            if (Ended)
                return;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait(TimeSpan.FromSeconds(30));
            }
        }

        /// <summary>Waits until the UI thread has run everything posted so far and what that posted.</summary>
        void Idle()
        {
            for (int i = 0; i < 50 && !Ended; i++)
            {
                Invoke(() => { });
                if (queue.Count == 0)
                    return;
            }
        }

        /// <summary>Starts the activity the app marks as its main launcher.</summary>
        public void Launch()
        {
            StartActivity(new Intent(null, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
            Idle();
        }

        internal void StartActivity(Intent intent)
        {
            // Only an intent naming an activity class opens anything. A chooser or implicit intent
            // is just printed and never throws ActivityNotFoundException, whereas Android starts a
            // matching app or throws when none exists.
            if (intent.Component != null)
                Post(() => Open(intent));
            else if (intent.Target != null)
                Out.WriteLine("chooser \"" + intent.GetStringExtra(Intent.ExtraTitle) + "\": " + Describe(intent.Target));
            else
                Out.WriteLine("intent " + Describe(intent));
        }

        static string Describe(Intent intent)
        {
            string text = intent.GetStringExtra(Intent.ExtraText);
            return intent.Action.Replace("android.intent.action.", "") + (intent.Data != null ? " " + intent.Data : "") + (intent.MimeType != null ? " " + intent.MimeType : "")
                + (text != null ? " \"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"" : "");
        }

        void Open(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Device = this;
            activity.Intent = intent;
            Foreground?.Pause();
            stack.Add(activity);
            activity.Create();
            activity.Resume();
        }

        internal void Finish(Activity activity)
        {
            if (!stack.Contains(activity))
                return;
            bool top = activity == Foreground;
            if (top)
                activity.Pause();
            stack.Remove(activity);
            activity.Destroy();
            // Finishing the last activity ends the whole app here. Android returns to the launcher
            // and may keep the process alive.
            if (stack.Count == 0)
                End();
            else if (top)
                Foreground.Resume();
        }

        internal void FinishAll()
        {
            Foreground?.Pause();
            for (int i = stack.Count - 1; i >= 0; i--)
                stack[i].Destroy();
            stack.Clear();
            End();
        }

        void End()
        {
            Out.WriteLine("app closed");
            Quit();
        }

        /// <summary>Ends the app as the system would: nothing more runs and no track plays on.</summary>
        public void Quit()
        {
            queue.CompleteAdding();
            lock (Players)
                Players.ForEach(p => p.Pause());
        }

        internal View Inflate(Context context, int layoutId)
        {
            return Build(context, XElement.Load(Resources.FileOf(layoutId, "layout")));
        }

        View Build(Context context, XElement element)
        {
            string name = element.Name.LocalName;
            var view = (View)Activator.CreateInstance(ViewTypes[name.Substring(name.LastIndexOf('.') + 1)]);
            view.Context = context;
            // Only id, text, visibility and a dp layout_height on a ListView are read from a
            // layout element. Android's inflater applies every attribute.
            string id = (string)element.Attribute(AndroidNs + "id");
            string text = (string)element.Attribute(AndroidNs + "text");
            string visibility = (string)element.Attribute(AndroidNs + "visibility");
            string height = (string)element.Attribute(AndroidNs + "layout_height");
            if (id != null)
                view.Id = Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", null);
            if (text != null && view is TextView textView)
                textView.Text = text.StartsWith("@string/") ? Resources.GetString(Resources.GetIdentifier(text.Substring(8), "string", null)) : text;
            if (visibility != null)
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
            if (height != null && height.EndsWith("dp") && view is ListView list)
                list.Height = (int)(int.Parse(height.Replace("dp", "")) * Resources.DisplayMetrics.Density);
            foreach (var child in element.Elements())
                view.Children.Add(Build(context, child));
            return view;
        }

        /// <summary>
        /// Runs one typed user command (screen, tap, item, seek, back, focus, wait) and waits until
        /// the app has handled it. An unknown command or view prints an error line and changes nothing.
        /// </summary>
        public void Execute(string line)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            if (Ended)
            {
                Out.WriteLine("error: the app has ended");
                return;
            }
            if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            else
                Invoke(() => Run(words));
            Idle();
        }

        void Run(string[] words)
        {
            int id = words.Length > 1 ? Resources.GetIdentifier(words[1], "id", null) : 0;
            View view = id != 0 ? Foreground.Content.FindViewById(id) : null;
            int number = 0;
            bool numeric = words.Length == 3 && int.TryParse(words[2], out number);
            if (words[0] == "screen" && words.Length == 1)
                Out.Write(Print());
            else if (words[0] == "back" && words.Length == 1)
                Foreground.OnBackPressed();
            else if (words[0] == "tap" && words.Length == 2 && view != null)
            {
                if (view.Enabled)
                    view.PerformClick();
                else
                    Out.WriteLine("ignored: " + words[1] + " is disabled");
            }
            else if (words[0] == "item" && view is ListView list && numeric && number >= 0 && number < list.Count)
                list.PerformItemClick(number);
            else if (words[0] == "seek" && view is SeekBar seekBar && numeric)
                seekBar.SetProgress(number, true);
            else if (words[0] == "focus" && words.Length == 2 && Enum.GetNames(typeof(AudioFocus)).Contains(words[1]) && AudioManager.Listener != null)
                AudioManager.Listener.OnAudioFocusChange((AudioFocus)Enum.Parse(typeof(AudioFocus), words[1]));
            else
                Out.WriteLine("error: cannot do \"" + string.Join(" ", words) + "\"");
        }

        /// <summary>The foreground screen, read on the UI thread.</summary>
        public string Screen()
        {
            string screen = null;
            Invoke(() => screen = Print());
            return screen;
        }

        /// <summary>The foreground screen: one line a view, then the activity's media player.</summary>
        string Print()
        {
            var text = new StringBuilder("== " + Foreground.GetType().Name + " ==" + Environment.NewLine);
            Print(text, Foreground.Content, 0);
            MediaPlayer player;
            lock (Players)
                player = Players.LastOrDefault(p => p.Context == Foreground && !p.Released);
            if (player != null)
                text.AppendLine(player.ToString());
            return text.ToString();
        }

        void Print(StringBuilder text, View view, int depth)
        {
            text.Append(' ', depth * 2).Append(Resources.NameOf(view.Id) ?? "-").Append(' ').Append(view.GetType().Name);
            foreach (var state in view.State())
                text.Append(' ').Append(state);
            text.AppendLine();
            if (view.Visibility == ViewStates.Gone)
                return;
            foreach (var child in view.Children)
                Print(text, child, depth + 1);
            if (view is ListView list)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    text.Append(' ', depth * 2 + 2).AppendLine("row " + i + ":");
                    Print(text, list.Adapter.GetView(i, null, list), depth + 2);
                }
            }
        }
    }
}
