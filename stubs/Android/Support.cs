// Stand-in for the Android support library v4 (Xamarin.Android.Support.v4): fragments and the ViewPager.
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager _manager;
        public FragmentManager SupportFragmentManager { get { return _manager ?? (_manager = new FragmentManager()); } }
    }

    public class FragmentManager : Java.Lang.Object { }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }
        public Android.Content.Res.Resources Resources { get { return Activity.Resources; } }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }

        public virtual void OnSaveInstanceState(Bundle outState) { }

        public void StartActivity(Intent intent) { Activity.StartActivity(intent); }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        /// <summary>
        /// The fragment manager argument is ignored, and the pager itself calls GetItem.
        /// </summary>
        protected FragmentPagerAdapter(FragmentManager fm) { }

        public abstract Fragment GetItem(int position);
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal System.Action Changed;
        public abstract int Count { get; }
        public void NotifyDataSetChanged() { Changed?.Invoke(); }
    }

    /// <summary>Setting CurrentItem makes that page's fragment view the pager's child and tells the listener.</summary>
    public class ViewPager : ViewGroup
    {
        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        PagerAdapter _adapter;
        int _current = -1;
        IOnPageChangeListener _listener;
        readonly Dictionary<int, Android.Views.View> _pages = new Dictionary<int, Android.Views.View>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                _adapter = value;
                _pages.Clear();
                _current = -1;
                value.Changed = () => { if (_current >= _adapter.Count) CurrentItem = _adapter.Count - 1; };
                CurrentItem = 0;
            }
        }

        public void SetOnPageChangeListener(IOnPageChangeListener listener) { _listener = listener; }

        public int CurrentItem
        {
            get { return _current; }
            set
            {
                if (_adapter == null || value < 0 || value >= _adapter.Count || value == _current) return;
                _current = value;
                if (!_pages.TryGetValue(value, out var page))
                {
                    var fragment = ((Android.Support.V4.App.FragmentPagerAdapter)_adapter).GetItem(value);
                    fragment.Activity = (Android.Support.V4.App.FragmentActivity)Context;
                    page = _pages[value] = fragment.OnCreateView(LayoutInflater.From(Context), this, null);
                }
                // Only the current page stays a child of the pager, while Android's ViewPager
                // keeps neighbouring pages attached as well.
                RemoveAllViews();
                if (page != null) AddView(page);
                _listener?.OnPageSelected(value);
            }
        }
    }
}
