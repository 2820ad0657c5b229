/*
 * Base fragment activity holding the adapter, pager and page indicator, which subclasses such as
 * CirclePageSnap create and assign in their own OnCreate.
 */
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Views;

namespace ViewPagerIndicator
{
    [Activity(Label = "BaseSlashScreenActivity")]			
    public class BaseSlashScreenActivity : FragmentActivity
    {
            public SplashFragmentAdapter mAdapter;
            public ViewPager mPager;
            public PageIndicator mIndicator;
    }
}
