// Stand-in for the Android framework (Mono.Android): Android.Widget.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Java.Lang;
using StandIn;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum LayoutRules { AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, Below = 3 }

    public class Toast : Java.Lang.Object
    {
        readonly string _text;
        Toast(string text) { _text = text; }

        /// <summary>
        /// The duration is ignored, and Show hands the text to Device instead of putting anything
        /// on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }

        public void Show() { Device.AddToast(_text); }
    }

    public class TextView : View
    {
        string _text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(_text));
            }
        }

        public ICharSequence TextFormatted
        {
            get { return new Java.Lang.String(_text); }
            set { Text = value?.ToString(); }
        }

        public ITransformationMethod TransformationMethod { get; set; }
        public InputTypes InputType { get; set; }
        public GravityFlags Gravity { get; set; }
        /// <summary>
        /// Both are empty here, so colour and maximum width never change the view or its shown
        /// text, unlike Android's TextView, which applies them.
        /// </summary>
        public void SetTextColor(Android.Graphics.Color color) { }
        public void SetMaxWidth(int maxpixels) { }

        internal override string ShownText
        {
            get
            {
                var method = TransformationMethod;
                if (method == null && (InputType & InputTypes.TextVariationPassword) != 0)
                    method = new PasswordTransformationMethod();
                if (method == null || _text.Length == 0) return _text;
                var shown = method.GetTransformationFormatted(new Java.Lang.String(_text), this);
                var chars = new char[shown.Length()];
                for (int i = 0; i < chars.Length; i++) chars[i] = shown.CharAt(i);
                return new string(chars);
            }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        internal int ImageResource;
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SetImageResource(int resId) { ImageResource = resId; }
        public void SetImageDrawable(Drawable drawable) { ImageResource = drawable == null ? 0 : drawable.ResourceId; }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The weight is dropped, unlike Android's LinearLayout.LayoutParams, which keeps it in
            /// Weight.
            /// </summary>
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; }
    }

    public class RelativeLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// Rules are ignored here, so no placement is recorded, while Android stores each verb
            /// and its anchor.
            /// </summary>
            public void AddRule(LayoutRules verb) { }
            public void AddRule(LayoutRules verb, int anchor) { }
        }

        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TableLayout : LinearLayout
    {
        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public TableLayout(Context context) : base(context) { }
        public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TableRow : LinearLayout
    {
        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height, weight) { }
        }

        public TableRow(Context context) : base(context) { }
        public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly int _resource;
        internal readonly List<object> Objects;

        public ArrayAdapter(Context context, int textViewResourceId, System.Collections.IEnumerable objects)
        {
            _context = context;
            _resource = textViewResourceId;
            Objects = objects.Cast<object>().ToList();
        }

        public override int Count { get { return Objects.Count; } }

        public override Java.Lang.Object GetItem(int position) { return new Boxed(Objects[position]); }

        /// <summary>
        /// The drop-down resource is ignored, so a spinner's rows always come from the resource
        /// given to the constructor.
        /// </summary>
        public void SetDropDownViewResource(int resource) { }

        /// <summary>The resource, with text1 set to the item's text.</summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Each call inflates a new view and ignores convertView, which Android's ArrayAdapter
            // reuses. Android, given no field id, treats the whole inflated view as the TextView,
            // while this stub fills only a view with id text1, so a root TextView with another id
            // stays blank here.
            var view = Layouts.Inflate(_context, _resource);
            var text = view.FindViewById<TextView>(Android.Resource.Id.Text1);
            if (text != null) text.Text = Objects[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects) { }

        public new T GetItem(int position) { return (T)Objects[position]; }
    }

    public interface IExpandableListAdapter
    {
        int GroupCount { get; }
        int GetChildrenCount(int groupPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        void OnGroupExpanded(int groupPosition);
        void OnGroupCollapsed(int groupPosition);
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        public abstract bool HasStableIds { get; }
        public abstract int GroupCount { get; }
        public abstract long GetGroupId(int groupPosition);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);
        public virtual void OnGroupExpanded(int groupPosition) { }
        public virtual void OnGroupCollapsed(int groupPosition) { }
    }

    public abstract class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal IAdapter RawAdapter;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public int Count { get { return RawAdapter == null ? 0 : RawAdapter.Count; } }

        public Java.Lang.Object GetItemAtPosition(int position) { return RawAdapter.GetItem(position); }

        /// <summary>Rebuilds the rows from the adapter, as a layout pass does.</summary>
        internal void LayoutRows()
        {
            RemoveAllViews();
            if (RawAdapter == null) return;
            for (int i = 0; i < RawAdapter.Count; i++) AddView(RawAdapter.GetView(i, null, this));
        }

        internal void PerformItemClick(int position)
        {
            // The row id passed is the position itself, while Android asks the adapter for
            // GetItemId(position).
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, GetChildAt(position), position, position));
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IListAdapter Adapter
        {
            get { return (IListAdapter)RawAdapter; }
            // Setting the adapter builds a view for every row at once, while Android creates only
            // the rows that fit on screen, later, during layout.
            set { RawAdapter = value; LayoutRows(); }
        }
    }

    public class ExpandableListView : ListView
    {
        IExpandableListAdapter _adapter;
        readonly HashSet<int> _expanded = new HashSet<int>();

        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// The indicator is ignored here.
        /// </summary>
        public void SetGroupIndicator(Drawable groupIndicator) { }

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            _adapter = adapter;
            _expanded.Clear();
            LayoutGroups();
        }

        public bool ExpandGroup(int groupPos)
        {
            if (!_expanded.Add(groupPos)) return false;
            _adapter.OnGroupExpanded(groupPos);
            LayoutGroups();
            return true;
        }

        void LayoutGroups()
        {
            RemoveAllViews();
            for (int g = 0; g < _adapter.GroupCount; g++)
            {
                bool expanded = _expanded.Contains(g);
                AddView(_adapter.GetGroupView(g, expanded, null, this));
                if (!expanded) continue;
                int n = _adapter.GetChildrenCount(g);
                for (int c = 0; c < n; c++) AddView(_adapter.GetChildView(g, c, c == n - 1, null, this));
            }
        }
    }

    public class Spinner : AdapterView
    {
        int _selected = -1;
        int _reported = -1;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public ISpinnerAdapter Adapter
        {
            get { return (ISpinnerAdapter)RawAdapter; }
            set
            {
                RawAdapter = value;
                _reported = -1;
                _selected = value != null && value.Count > 0 ? 0 : -1;
                LayoutSelection();
            }
        }

        public void SetSelection(int position)
        {
            _selected = position;
            LayoutSelection();
        }

        /// <summary>Shows the selected row, and reports a changed selection from the UI thread, as layout does.</summary>
        void LayoutSelection()
        {
            RemoveAllViews();
            if (RawAdapter != null && _selected >= 0 && _selected < RawAdapter.Count)
                AddView(RawAdapter.GetView(_selected, null, this));
            Android.OS.Looper.MainLooper.Post(() =>
            {
                if (_selected == _reported || RawAdapter == null || _selected < 0 || _selected >= RawAdapter.Count) return;
                _reported = _selected;
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), _selected, _selected));
            });
        }
    }

    public class TabWidget : LinearLayout
    {
        public TabWidget(Context context) : base(context) { }
        public TabWidget(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int TabCount { get { return ChildCount; } }
    }

    public class TabHost : FrameLayout
    {
        public class TabChangeEventArgs : EventArgs
        {
            public TabChangeEventArgs(string tabId) { TabId = tabId; }
            public string TabId { get; private set; }
        }

        public class TabSpec : Java.Lang.Object
        {
            internal TabSpec(string tag) { Tag = tag; }
            internal string Tag;
            internal View Indicator;
            internal Intent Content;
            public TabSpec SetIndicator(View view) { Indicator = view; return this; }
            public TabSpec SetContent(Intent intent) { Content = intent; return this; }
        }

        internal readonly List<TabSpec> Specs = new List<TabSpec>();
        internal Android.App.TabActivity Host;
        int _current = -1;

        public TabHost(Context context) : base(context) { }
        public TabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<TabChangeEventArgs> TabChanged;

        public TabSpec NewTabSpec(string tag) { return new TabSpec(tag); }

        public void AddTab(TabSpec tabSpec)
        {
            int index = Specs.Count;
            Specs.Add(tabSpec);
            tabSpec.Indicator.Click += (s, e) => CurrentTab = index;
            FindViewById<TabWidget>(Android.Resource.Id.Tabs).AddView(tabSpec.Indicator);
            if (_current < 0) CurrentTab = 0;
        }

        public int CurrentTab
        {
            get { return _current; }
            set
            {
                if (value == _current || value < 0 || value >= Specs.Count) return;
                int old = _current;
                _current = value;
                Host.SwitchChild(old, value);
                TabChanged?.Invoke(this, new TabChangeEventArgs(Specs[value].Tag));
            }
        }
    }
}
