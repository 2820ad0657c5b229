/*
 * List adapter over tuples of two strings and an int. It renders each row with the platform's
 * simple one-line list layout and shows only the first string.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.App;
using Android.Util;

namespace DoorAndroid
{
    public class GradientBackground_Adapter : ArrayAdapter<Tuple<string, string, int>>
    {
        private Activity context;

        public GradientBackground_Adapter(Activity context, IList<Tuple<string, string, int>> objects) : base(context, Android.Resource.Id.Text1, objects)
        {
            this.context = context;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A fresh row is inflated on every call, and only Item1 of the tuple is displayed.
            var view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItem1, null);
            var t = base.GetItem(position);
            view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = t.Item1;
            return view;
        }
    }

}
