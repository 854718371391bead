// Stand-in for Android's views and widgets (Xamarin's Android.Views, Android.Widget and
// Android.Webkit): views keep their state so the device can print it, and user actions come from
// the device's typed commands. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View : Java.Lang.Object
    {
        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        internal readonly List<View> Children = new List<View>();
        internal Context Context;
        /// <summary>
        /// This stays zero until set, whereas Android's views start with NO_ID, which is -1.
        /// </summary>
        internal int Id;
        string background;
        int[] padding = new int[4];
        IOnClickListener listener;

        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Here the Click handlers and the listener both run on a click, while in Xamarin the Click
        /// event is itself an OnClickListener, so SetOnClickListener replaces it.
        /// </summary>
        public event EventHandler Click;

        public Drawable Background
        {
            set { background = value?.ToString(); }
        }

        public void SetBackgroundResource(int resid)
        {
            background = "@" + (Context.Resources.NameOf(resid) ?? "android:" + resid);
        }

        public void SetBackgroundColor(Color color)
        {
            background = color.ToString();
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            padding = new[] { left, top, right, bottom };
        }

        public void SetOnClickListener(IOnClickListener l)
        {
            listener = l;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        internal View FindViewById(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in Children)
            {
                var found = child.FindViewById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal virtual void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            listener?.OnClick(this);
        }

        /// <summary>What the screen print shows of this view, beside its id and class.</summary>
        internal virtual IEnumerable<string> State()
        {
            if (Visibility != ViewStates.Visible)
                yield return Visibility.ToString().ToLower();
            if (!Enabled)
                yield return "disabled";
            if (background != null)
                yield return "background=" + background;
            if (Array.Exists(padding, p => p != 0))
                yield return "padding=" + string.Join(",", padding);
        }
    }

    public class ViewGroup : View
    {
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            // The root is ignored and the inflated view is returned unattached, while Android adds
            // the view to a non-null root and returns the root.
            return context.Device.Inflate(context, resource);
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        string color, shadow;

        public string Text { get; set; } = "";
        public Typeface Typeface { get; set; }

        public void SetText(int resid)
        {
            Text = Context.GetString(resid);
        }

        public void SetTextColor(Color color)
        {
            this.color = color.ToString();
        }

        public void SetShadowLayer(float radius, float dx, float dy, Color color)
        {
            shadow = radius + "," + dx + "," + dy + "," + color;
        }

        internal override IEnumerable<string> State()
        {
            foreach (var s in base.State())
                yield return s;
            yield return "text=\"" + Text.Replace("\n", "\\n") + "\"";
            if (color != null)
                yield return "color=" + color;
            if (shadow != null)
                yield return "shadow=" + shadow;
            if (Typeface != null)
                yield return "typeface=" + Typeface.Name;
        }
    }

    public class Button : TextView
    {
    }

    public class CheckBox : Button
    {
        public bool Checked { get; set; }

        internal override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }

        internal override IEnumerable<string> State()
        {
            foreach (var s in base.State())
                yield return s;
            yield return "checked=" + Checked.ToString().ToLower();
        }
    }

    public class LinearLayout : ViewGroup
    {
    }

    public class ImageView : View
    {
        string image;

        public void SetImageResource(int resId)
        {
            image = "@" + Context.Resources.NameOf(resId);
        }

        public void SetImageBitmap(Bitmap bm)
        {
            image = bm?.ToString();
        }

        internal override IEnumerable<string> State()
        {
            foreach (var s in base.State())
                yield return s;
            if (image != null)
                yield return "image=" + image;
        }
    }

    public class SeekBar : View
    {
        int progress;

        public int Max { get; set; } = 100;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public int Progress
        {
            get { return progress; }
            set { SetProgress(value, false); }
        }

        internal void SetProgress(int value, bool fromUser)
        {
            value = Math.Max(0, Math.Min(Max, value));
            // Here a user change to the same value still raises ProgressChanged, whereas Android
            // raises it only when the value changes.
            if (value == progress && !fromUser)
                return;
            progress = value;
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, fromUser));
        }

        internal override IEnumerable<string> State()
        {
            foreach (var s in base.State())
                yield return s;
            yield return "progress=" + progress + "/" + Max;
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class AbsListView : AdapterView
    {
        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }
    }

    /// <summary>
    /// Rows are RowHeight px high; the list shows Height px of them from the scroll offset, so
    /// the first and last visible rows follow SmoothScrollBy.
    /// </summary>
    public class ListView : AbsListView
    {
        internal const int RowHeight = 150;
        internal int Height = 1200;
        int offset;
        BaseAdapter adapter;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ScrollEventArgs> Scroll;
        public bool SmoothScrollbarEnabled { get; set; }

        public BaseAdapter Adapter
        {
            get { return adapter; }
            set { adapter = value; offset = 0; }
        }

        public int Count => adapter?.Count ?? 0;
        public int FirstVisiblePosition => offset / RowHeight;
        public int LastVisiblePosition => Math.Min(Count, (offset + Height - 1) / RowHeight + 1) - 1;

        public void SmoothScrollBy(int distance, int duration)
        {
            // The list jumps to the new offset and raises Scroll once, while Android animates over
            // the duration and reports each step.
            offset = Math.Max(0, Math.Min(Count * RowHeight - Height, offset + distance));
            Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, LastVisiblePosition - FirstVisiblePosition + 1, Count));
        }

        internal void PerformItemClick(int position)
        {
            // The row view comes from a fresh GetView call with no convertView, whereas Android
            // passes the row that is already on screen.
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, adapter.GetView(position, null, this), position, adapter.GetItemId(position)));
        }

        internal override IEnumerable<string> State()
        {
            foreach (var s in base.State())
                yield return s;
            yield return "rows=" + Count + " first=" + FirstVisiblePosition + " last=" + LastVisiblePosition;
        }
    }
}

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        string url;

        public WebSettings Settings { get; } = new WebSettings();

        public void LoadUrl(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// The client is dropped and LoadUrl only records the address, so no page loads and no
        /// client callback runs, unlike Android.
        /// </summary>
        public void SetWebChromeClient(WebChromeClient client)
        {
        }

        public void SetWebViewClient(WebViewClient client)
        {
        }

        internal override IEnumerable<string> State()
        {
            foreach (var s in base.State())
                yield return s;
            yield return "url=" + url;
            if (Settings.JavaScriptEnabled)
                yield return "javascript";
            if (Settings.SupportZoom && Settings.BuiltInZoomControls)
                yield return "zoom";
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        internal bool SupportZoom;

        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }

        public void SetSupportZoom(bool support)
        {
            SupportZoom = support;
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }

    public class WebViewClient : Java.Lang.Object
    {
    }
}
