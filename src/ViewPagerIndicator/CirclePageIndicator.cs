/*
 * Keeps track of which page of a ViewPager is current and passes every page event on to an
 * optional second listener. SetViewPager must be called first: it makes this view the pager's page
 * listener and stores the pager that SetCurrentItem writes through. Code that wants page events
 * therefore registers here with SetOnPageChangeListener instead of on the pager.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace ViewPagerIndicator
{
    /// <summary>
    /// The circles under the intro pager: follows the pager's page and hands its page events on to
    /// the listener set here. With snap on, only a selected page moves the current circle.
    /// </summary>
    public class CirclePageIndicator : View, PageIndicator
    {
        private ViewPager mViewPager;
        private ViewPager.IOnPageChangeListener mListener;
        private int mCurrentPage;
        private bool mSnap;

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetSnap(bool snap)
        {
            mSnap = snap;
        }

        public void SetViewPager(ViewPager view)
        {
            mViewPager = view;
            mViewPager.SetOnPageChangeListener(this);
            // The circle starts on whatever page the pager already shows.
            mCurrentPage = view.CurrentItem;
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            SetViewPager(view);
            // The initial position moves the pager too, not just the circle.
            SetCurrentItem(initialPosition);
        }

        public void SetCurrentItem(int item)
        {
            mViewPager.CurrentItem = item;
            mCurrentPage = item;
        }

        public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
        {
            mListener = listener;
        }

        public void NotifyDataSetChanged()
        {
        }

        public void OnPageScrollStateChanged(int state)
        {
            if (mListener != null)
                mListener.OnPageScrollStateChanged(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            // With snap off, the circle follows the drag. The position is the leftmost visible
            // page, so dragging from page 2 toward page 3 keeps 2 until OnPageSelected(3) arrives.
            if (!mSnap)
                mCurrentPage = position;
            if (mListener != null)
                mListener.OnPageScrolled(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            // A selected page always moves the circle, whether snap is on or off.
            mCurrentPage = position;
            if (mListener != null)
                mListener.OnPageSelected(position);
        }
    }
}
