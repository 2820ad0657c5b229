/*
 * Activity that, on creation, sets the ProgressDialog layout, shows a progress dialog and starts a
 * background thread.
 */
using System.Threading;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace DoorAndroid
{
    [Activity(Label="ProgressDialogScreen")]
    public class ProgressDialogScreen : Activity
    {
        private ProgressDialog progress;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ProgressDialog);
            // The trailing true makes the dialog indeterminate, so it shows a spinner rather than
            // a percentage.
            progress = ProgressDialog.Show(this, "登入中...", "请稍候", true);
            new Thread(new ThreadStart(delegate
            {
              }
            )).Start();
        }

    }
}
