/*
 * Three ArrayAdapter subclasses turn tuples into list rows. Each GetView call inflates a fresh row
 * layout, copies the tuple at that position into the row's views, and stores the tuple's string in
 * the view's Tag so code holding the row can read it back. The activity passed in supplies the
 * LayoutInflater, and the base adapter keeps the item list that GetItem reads.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace DoorAndroid
{
	public class ContactAdapter : ArrayAdapter<Tuple<string, string, int>>
	{
		readonly Activity context;
		
		/// <summary>
		/// Rows are built by GetView from ContactsViewCell, not from the SimpleListItem2 layout
		/// handed to the base.
		/// </summary>
		public ContactAdapter(Activity context, IList<Tuple<string, string, int>> objects) : base(context, Android.Resource.Layout.SimpleListItem2, objects)
		{
			this.context = context;
		}

		public override View GetView(int position, View convertView, ViewGroup parent) {
            View view = context.LayoutInflater
			                   .Inflate(Resource.Layout.ContactsViewCell, null);
            // Item1 is shown as text in the contact_img view and Item2 as the name.
            Tuple<string, string, int> model = GetItem(position);
            TextView textView;
            textView = view.FindViewById<TextView>(Resource.Id.contact_img);
            textView.Text = model.Item1;
            textView = view.FindViewById<TextView>(Resource.Id.contact_name);
            textView.Text = model.Item2;
            view.Tag = model.Item2;
            return view;
		}
	}

    public class NotifyMainAdapter : ArrayAdapter<Tuple<int, string, int>>
    {
        readonly Activity context;

        public NotifyMainAdapter(Activity context, IList<Tuple<int, string, int>> objects)
            : base(context, Android.Resource.Layout.SimpleListItem2, objects)
        {
            this.context = context;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = context.LayoutInflater
                               .Inflate(Resource.Layout.NotifyMainViewCell, null);
            // Item1 is a drawable resource ID, Item2 the label and Item3 a count for the badge.
            Tuple<int, string, int> model = GetItem(position);
            ImageView imageView;
            imageView = view.FindViewById<ImageView>(Resource.Id.imageView1);
            imageView.SetImageResource(model.Item1);
            TextView textView;
            textView = view.FindViewById<TextView>(Resource.Id.textView1);
            textView.Text = model.Item2;
            textView = view.FindViewById<TextView>(Resource.Id.textView2);
            // A positive count shows as a number on the badge background, e.g. 3 shows "3", while
            // 0 or -1 clears the text and uses the no-badge background.
            if (model.Item3 > 0)
            {
                textView.SetBackgroundResource(Resource.Drawable.notification_item_number_bg);
                textView.Text = model.Item3.ToString();
            }
            else
            {
                textView.SetBackgroundResource(Resource.Drawable.notification_item_number_no_bg);
                textView.Text = "";
            }
            view.Tag = model.Item2;
            return view;
        }
    }

	public class MeAdapter : ArrayAdapter<Tuple<int, string>>
	{
		readonly Activity context;
		
		public MeAdapter(Activity context, IList<Tuple<int, string>> objects) : base(context, Android.Resource.Layout.SimpleListItem2, objects)
		{
			this.context = context;
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = context.LayoutInflater
			                   .Inflate(Resource.Layout.MeViewCell, null);
			// Item1 is an image resource ID and Item2 is both the label and the Tag.
			Tuple<int, string> model = GetItem(position);
			ImageView imageView;
			imageView = view.FindViewById<ImageView>(Resource.Id.imageView1);
			imageView.SetImageResource(model.Item1);
			TextView textView;
			textView = view.FindViewById<TextView>(Resource.Id.textView1);
			textView.Text = model.Item2;
			view.Tag = model.Item2;
			return view;
		}
	}
}
