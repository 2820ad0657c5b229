/*
 * List adapter that shows notification tuples of title, HTML body and creation text in a custom
 * row layout.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text;

using Java.Lang;

namespace DoorAndroid
{
    public class NotifyListItemAdapter : ArrayAdapter<Tuple<string,string, string>>
    {
        readonly Activity context;
        
        public NotifyListItemAdapter(Activity context, IList<Tuple<string,string,string>> objects) : base(context, Android.Resource.Id.Text1, objects)
        {
            this.context = context;
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            // A fresh row is inflated for every position and convertView is not used, so no row
            // views are reused.
            View view = context.LayoutInflater.Inflate (Resource.Layout.NotifyMessageListItem, null);
            var itemToShow = base.GetItem(position);
            view.FindViewById<TextView>(Resource.Id.tv_notify_message_title).Text = itemToShow.Item1;
            // Item2 is parsed as HTML, so its tags show as formatting rather than as literal text.
            view.FindViewById<TextView>(Resource.Id.tv_notify_message_content).TextFormatted =  Html.FromHtml(itemToShow.Item2);
            view.FindViewById<TextView>(Resource.Id.tv_notify_message_created).Text = itemToShow.Item3;
            // Storing the title in Tag lets code holding the row view get the title back.
            view.Tag = itemToShow.Item1;
            return view;
        }
    }
}
