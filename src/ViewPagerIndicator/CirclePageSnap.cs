/*
 * Shows a swipeable series of splash fragments with a circle page indicator that snaps between
 * pages, and sends Back to the launcher's home screen. OnCreate fills the fields inherited from
 * BaseSlashScreenActivity in order: adapter, then pager, then indicator.
 */
using System;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Views;
using DoorAndroid;

namespace ViewPagerIndicator
{ 
    [Activity(Label = "CirclePageSnap", Theme = "@android:style/Theme.NoTitleBar"),IntentFilter(new [] {Intent.ActionMain},Categories=new String[]{"com.telvilin.circlepages"})]			
    public class CirclePageSnap : BaseSlashScreenActivity
    {
            protected override void OnCreate(Bundle bundle) {
                base.OnCreate(bundle);
                this.SetContentView(Resource.Layout.viewpagerIndicator);

                mAdapter = new SplashFragmentAdapter(this.SupportFragmentManager);
                mPager = FindViewById<ViewPager>(Resource.Id.viewpagerXML);
                // The pager must have its adapter before the indicator is bound to it below.
                mPager.Adapter = mAdapter;

                CirclePageIndicator indicator = FindViewById<CirclePageIndicator>(Resource.Id.indicatorXML);
                mIndicator = indicator;
                indicator.SetViewPager(mPager);
                // Snap mode is set on the indicator after binding.
                indicator.SetSnap(true);
            }

        // Back to launcher
        public override bool OnKeyDown (Keycode keyCode, KeyEvent e)
        {
            // Back opens the launcher's home screen and skips base handling, so this activity is
            // not finished by the key.
            if (keyCode==Keycode.Back) { 
                var home = new Intent(Intent.ActionMain);  
                home.AddFlags(ActivityFlags.NewTask);  
                home.AddCategory(Intent.CategoryHome);  
                this.StartActivity(home);
                return false;
            }

            return base.OnKeyDown (keyCode, e);
        }
    }
}
