// Stand-in for the Android framework (Mono.Android): Android.Views and Android.Text.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Widget;
using Java.Lang;
using StandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum Keycode { Back = 4 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    [Flags]
    public enum GravityFlags { CenterVertical = 16 }

    public class KeyEvent : Java.Lang.Object
    {
        /// <summary>
        /// Both arguments are dropped, unlike Android's KeyEvent, which keeps the action and key
        /// code.
        /// </summary>
        public KeyEvent(KeyEventActions action, Keycode code) { }
    }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { }
        }

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; private set; }
        public virtual int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public ViewStates Visibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        internal bool IsFocused { get { return Device.FocusedView == this; } }
        internal int BackgroundResource;

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        internal bool HasClickHandler { get { return Click != null; } }

        public bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public bool RequestFocus() { Device.MoveFocus(this); return true; }

        public void ClearFocus() { if (IsFocused) Device.MoveFocus(null); }

        internal void OnFocusChanged(bool hasFocus) { FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus)); }

        public void SetBackgroundResource(int resid) { BackgroundResource = resid; }
        public void SetBackgroundDrawable(Drawable d) { BackgroundResource = d == null ? 0 : d.ResourceId; }
        /// <summary>
        /// The colour is dropped and only the background resource is cleared.
        /// </summary>
        public void SetBackgroundColor(Android.Graphics.Color color) { BackgroundResource = 0; }
        public void ClearAnimation() { }

        public View FindViewById(int id) { return FindViewTraversal(id); }

        public T FindViewById<T>(int id) where T : View { return (T)FindViewTraversal(id); }

        internal virtual View FindViewTraversal(int id) { return Id == id ? this : null; }

        /// <summary>What the screen dump shows as this view's text.</summary>
        internal virtual string ShownText { get { return null; } }
    }

    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// Width and height are dropped, unlike Android's LayoutParams, which keeps them in
            /// Width and Height.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The source's values are not copied, and SetMargins below keeps only the bottom
            /// margin, while Android keeps all four margins.
            /// </summary>
            public MarginLayoutParams(LayoutParams source) : base(0, 0) { }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { BottomMargin = bottom; }
        }

        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ChildCount { get { return Children.Count; } }

        public View GetChildAt(int index) { return index >= 0 && index < Children.Count ? Children[index] : null; }

        public virtual void AddView(View child)
        {
            Children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (Children.Remove(view)) view.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var c in Children) c.Parent = null;
            Children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in Children.ToList())
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;

        internal LayoutInflater(Context context) { _context = context; }

        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

        public View Inflate(int resource, ViewGroup root)
        {
            var view = Layouts.Inflate(_context, resource);
            // This returns the inflated view even when root is given, while Android's
            // Inflate(resource, root) returns root once it has attached the view to it.
            root?.AddView(view);
            return view;
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, TextVariationPassword = 128 }

    public interface ISpanned : ICharSequence { }

    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The text is dropped, so handlers cannot read it from these arguments.
        /// </summary>
        public TextChangedEventArgs(IEnumerable<char> text) { }
    }

    public static class Html
    {
        class Spanned : Java.Lang.String, ISpanned
        {
            public Spanned(string text) : base(text) { }
        }

        /// <summary>Keeps the text of the markup: tags dropped, entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            // Only plain text comes back, so bold, links and other styling spans that Android
            // keeps are lost.
            var text = System.Text.RegularExpressions.Regex.Replace(source ?? "", "<br\\s*/?>|</p>", "\n");
            text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", "");
            return new Spanned(System.Net.WebUtility.HtmlDecode(text).Trim());
        }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod
    {
        ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view);
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public virtual ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view)
        {
            return new Java.Lang.String(new string('•', source.Length()));
        }
    }
}
