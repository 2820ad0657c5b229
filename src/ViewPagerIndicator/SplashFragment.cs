/*
 * Builds full-screen splash pages for a ViewPager. SplashFragmentAdapter creates one
 * SplashFragment per position with a background drawable, and only the page using drawable c gets
 * a button that opens Login. Each fragment saves its text and drawable ids in OnSaveInstanceState
 * and reads them back in OnCreateView, because the framework recreates fragments through the empty
 * constructor.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;
using DoorAndroid;
using DoorAndroid.Config;

namespace ViewPagerIndicator
{
    public class SplashFragmentAdapter : FragmentPagerAdapter {
        private const string TAG = "[SplashFragmentAdapter]";
        /// <summary>
        /// Number of pages reported to the pager; it starts at 3, and SetCount keeps it between 1
        /// and 3.
        /// </summary>
        private int mCount;
        public static string[] CONTENT = new string[]{"Page1", "Page2", "Page3"};
        public static int[] BACKGROUNDS = new int[]{Resource.Drawable.a, Resource.Drawable.b, Resource.Drawable.c};
                
        public SplashFragmentAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm) {
            mCount = 3;
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // The index wraps by modulo, so position 4 would take the entries at index 1; with
            // Count at most 3, only positions 0 to 2 are requested. Every page gets the same go
            // drawable.
            return new SplashFragment(CONTENT[position % CONTENT.Count ()], BACKGROUNDS[position % BACKGROUNDS.Count ()], Resource.Drawable.go);
        }

        public override int Count
        {
            get{ return mCount; }
        }

        public void SetCount(int count) {
            Android.Util.Log.Debug (APP.TAG, TAG + "Setting count to " + count);
            // Values outside 1 to 3 are ignored after being logged; a valid value refreshes the
            // pager.
            if (count > 0 && count <= 3) {
                mCount = count;
                NotifyDataSetChanged();
            }
        }
    }

    public class SplashFragment : Android.Support.V4.App.Fragment
    {
        private const string KEY_CONTENT = "SplashFragment:Content";
        private const string KEY_BG = "SplashFragment:Background";
        private const string KEY_GO = "SplashFragment:Go";

        private int bg_rsid;
        private int go_rsid;
        /// <summary>
        /// Default text used when neither the three-argument constructor nor saved state supplies
        /// one.
        /// </summary>
        private string mContent = "???";

        /// <summary>
        /// Needed for the framework to recreate the fragment; the drawable ids stay 0 until
        /// OnCreateView restores them.
        /// </summary>
        public SplashFragment()
        {
            
        }

        public SplashFragment(string content, int rsid, int go)
        {
            mContent = content;
            bg_rsid = rsid;
            go_rsid = go;
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The text and the drawable ids are restored from saved state, as a fragment recreated
            // through the no-argument constructor has none of them.
            if ((savedInstanceState != null) && savedInstanceState.ContainsKey (KEY_CONTENT)) {
                mContent = savedInstanceState.GetString (KEY_CONTENT);
                bg_rsid = savedInstanceState.GetInt (KEY_BG);
                go_rsid = savedInstanceState.GetInt (KEY_GO);
            }

            // The view is a FrameLayout holding a LinearLayout with the background image, so any
            // further layer added to it overlays the picture.
            var iv = new ImageView(this.Activity);
            iv.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            iv.SetImageDrawable(Activity.Resources.GetDrawable(bg_rsid));
            var container2 = new FrameLayout(Activity);
            container2.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            var layout2 = new LinearLayout(Activity);
            layout2.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            layout2.AddView(iv);
            container2.AddView (layout2);

            // The go button depends on the background id rather than on the position, so only the
            // page built with drawable c gets it.
            if (bg_rsid == Resource.Drawable.c) {
                var layout3 = new RelativeLayout(Activity);
                layout3.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,ViewGroup.LayoutParams.FillParent);
                var btnGo = new ImageButton(Activity);
                var param = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                param.AddRule(LayoutRules.AlignParentBottom);
                param.AddRule(LayoutRules.CenterHorizontal);
                // The button sits at the bottom centre, lifted by the btngo_margintop dimension;
                // its fully transparent background leaves only the image visible.
                param.BottomMargin = (int)Resources.GetDimension(Resource.Dimension.btngo_margintop);
                btnGo.LayoutParameters = param;
                btnGo.SetImageResource(go_rsid);
                btnGo.SetBackgroundColor(Color.ParseColor("#00000000"));
                btnGo.Click += delegate {
                    Android.Util.Log.Debug ("click go", "go now");
                    // Starts Login without finishing the hosting activity.
                    var intent = new Intent (this.Activity, typeof(DoorAndroid.Login));
                    StartActivity (intent);
                };
                layout3.AddView(btnGo);
                container2.AddView (layout3);
            }
            return container2;
        }

        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState (outState);
            // These keys match the ones read in OnCreateView, which restores values only when
            // KEY_CONTENT is present.
            outState.PutString (KEY_CONTENT, mContent);
            outState.PutInt (KEY_BG, bg_rsid);
            outState.PutInt (KEY_GO, go_rsid);
        }	        
    }
}
