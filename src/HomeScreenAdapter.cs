/*
 * Binds a list of TableItem entries to rows inflated from a caller-supplied layout resource. Each
 * row gets its heading, subheading and icon, then is styled according to
 * DevotionalHelperClass.Theme. One typeface, loaded in the constructor, is shared by every row,
 * and a position doubles as its item id.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.Graphics;
using Android.Content;

namespace DrateRo.WelriTec
{
    public class HomeScreenAdapter : BaseAdapter<TableItem>
    {
        List<TableItem> items;
        Activity context;
        int resource;
        Typeface tf;
        public HomeScreenAdapter(Activity context, List<TableItem> items, int resource)
        {
            this.context = context;
            this.items = items;
            this.resource = resource;
            // Loaded once from assets here, so GetView only assigns the shared instance.
            tf = Typeface.CreateFromAsset(context.Assets, "TimmanaRegular.ttf");
        }
        public override long GetItemId(int position)
        {
            // The id is just the position, so ids shift when items are inserted or removed.
            return position;
        }
        public override TableItem this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        /// <summary>
        /// Reuses convertView when the list supplies one. Styles set below persist on recycled
        /// rows, so a row keeps the previous row's look for anything a branch does not set again.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TableItem item = items[position];
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(resource, null);
            }
            view.FindViewById<TextView>(Resource.Id.textViewHeading).Text = item.Heading;
            view.FindViewById<TextView>(Resource.Id.textViewHeading).Typeface = tf;
            view.FindViewById<TextView>(Resource.Id.textViewSubHeading).Text = item.SubHeading;
            view.FindViewById<ImageView>(Resource.Id.imageViewType).SetImageResource(item.ImageResourceId);
            // Styling failures, such as a layout lacking one of these ids, are ignored, and the
            // row is still returned with its text and icon set.
            try
            {
                if (DevotionalHelperClass.Theme == 1)
                {
                    view.FindViewById<TextView>(Resource.Id.textViewHeading).SetTextColor(Color.ParseColor("#2b2b2b"));
                    view.FindViewById<LinearLayout>(Resource.Id.linearLayoutMain).SetBackgroundResource(Android.Resource.Drawable.DialogHoloLightFrame);
                    view.FindViewById<ImageView>(Resource.Id.imageViewType).SetPadding(0, 0, 0, 0);
                }
                if (DevotionalHelperClass.Theme == 2)
                {
                    // This branch reads the row's textViewLanguageID text, which this adapter
                    // never writes. The value comes from the inflated layout, or from whatever set
                    // it on a recycled view.
                    if (view.FindViewById<TextView>(Resource.Id.textViewLanguageID).Text == "1")
                    {
                        view.FindViewById<TextView>(Resource.Id.textViewHeading).SetTextColor(Color.ParseColor("#2b2b2b"));
                        view.FindViewById<LinearLayout>(Resource.Id.linearLayoutMain).SetBackgroundResource(Android.Resource.Drawable.ScreenBackgroundLightTransparent);
                        view.FindViewById<ImageView>(Resource.Id.imageViewType).SetPadding(15, 15, 15, 15);
                    }
                    else
                    {
                        view.FindViewById<ImageView>(Resource.Id.imageViewType).SetPadding(25, 0, 25, 0);
                        view.FindViewById<TextView>(Resource.Id.textViewHeading).SetTextColor(Color.White);
                        view.FindViewById<LinearLayout>(Resource.Id.linearLayoutMain).SetBackgroundColor(Color.Transparent);
                    }
                }
            }
            catch
            {
            }
            return view;
        }
    }
}
