/*
 * Contract for an indicator bound to a ViewPager. It listens to page changes itself, can forward
 * them to another listener and refreshes when the pages change.
 */
using Android.Support.V4.View;
using ViewPager = Android.Support.V4.View.ViewPager;

namespace ViewPagerIndicator
{
    public interface PageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);

        void SetViewPager(ViewPager view, int initialPosition);

        void SetCurrentItem(int item);

        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);

        void NotifyDataSetChanged();
    }
}
