// Stand-in for the Android framework (Mono.Android): Android.App and Android.Resource.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Tabcontent = 0x01020011;
            public const int Tabhost = 0x01020012;
            public const int Tabs = 0x01020013;
            public const int Text1 = 0x01020014;
            public const int Text2 = 0x01020015;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleListItem2 = 0x01090004;
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
            public const int SelectDialogItem = 0x01090011;
        }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }
    public enum StartCommandResult { Sticky = 1 }
    [Flags] public enum StartCommandFlags { }
    [Flags] public enum PendingIntentFlags { NoCreate = 0x20000000, CancelCurrent = 0x10000000 }
    public enum AlarmType { Rtc = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; private set; }
        public string[] Categories { get; set; }
        public int Priority { get; set; }
    }

    public class Application : Android.Content.Context
    {
        internal static readonly Application Instance = new Application();

        public static Android.Content.Context Context { get { return Instance; } }

        public static SynchronizationContext SynchronizationContext { get; } = new UiSynchronizationContext();

        class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { Looper.MainLooper.Post(() => d(state)); }
        }
    }

    public class Activity : Android.Content.Context
    {
        internal enum State { None, Created, Started, Resumed, Stopped, Destroyed }
        internal State LifeState;
        internal View ContentView;
        internal Activity ParentActivity;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        public Intent Intent { get; set; }
        public Activity Parent { get { return ParentActivity; } }
        public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back) return false;
            OnBackPressed();
            return true;
        }

        public virtual void OnBackPressed() { Finish(); }

        public void SetContentView(int layoutResID) { ContentView = LayoutInflater.Inflate(layoutResID, null); }

        public T FindViewById<T>(int id) where T : View { return ContentView == null ? null : ContentView.FindViewById<T>(id); }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action();
            else Looper.MainLooper.Post(action);
        }

        public void StartActivityForResult(Intent intent, int requestCode) { Device.StartActivity(this, intent, requestCode); }

        public void SetResult(Result resultCode) { SetResult(resultCode, null); }

        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish() { Device.Finish(this); }

        /// <summary>
        /// OnCreate always gets null here, and the Bundle filled by OnSaveInstanceState in MoveTo
        /// is thrown away, so saved state never comes back. Android passes the saved Bundle to
        /// OnCreate when it recreates an activity.
        /// </summary>
        internal void Create() { LifeState = State.Created; OnCreate(null); }
        internal void NewIntent(Intent intent) { OnNewIntent(intent); }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }

        /// <summary>Runs the lifecycle calls that take this activity to the given state.</summary>
        internal virtual void MoveTo(State target)
        {
            if (LifeState == State.Destroyed || LifeState == target) return;
            if (target == State.Resumed || target == State.Started)
            {
                if (LifeState == State.Resumed) { OnPause(); LifeState = State.Started; }
                if (LifeState == State.Created || LifeState == State.Stopped) { OnStart(); LifeState = State.Started; }
                if (target == State.Resumed) { OnResume(); LifeState = State.Resumed; }
                return;
            }
            if (LifeState == State.Resumed) { OnPause(); LifeState = State.Started; }
            if (LifeState == State.Started) { OnSaveInstanceState(new Bundle()); OnStop(); LifeState = State.Stopped; }
            if (target == State.Destroyed) { OnDestroy(); LifeState = State.Destroyed; }
        }
    }

    public class TabActivity : Activity
    {
        TabHost _tabHost;
        readonly Dictionary<int, Activity> _children = new Dictionary<int, Activity>();
        internal Activity CurrentChild;

        public TabHost TabHost
        {
            get
            {
                if (_tabHost == null)
                {
                    _tabHost = FindViewById<TabHost>(Android.Resource.Id.Tabhost);
                    _tabHost.Host = this;
                }
                return _tabHost;
            }
        }

        public TabWidget TabWidget { get { return TabHost.FindViewById<TabWidget>(Android.Resource.Id.Tabs); } }

        /// <summary>Pauses the child shown, then creates or resumes the chosen tab's child.</summary>
        internal void SwitchChild(int old, int now)
        {
            if (CurrentChild != null && LifeState == State.Resumed) CurrentChild.MoveTo(State.Started);
            if (!_children.TryGetValue(now, out var child))
            {
                child = Device.NewActivity(TabHost.Specs[now].Content);
                child.ParentActivity = this;
                _children[now] = child;
                child.Create();
            }
            CurrentChild = child;
            var frame = TabHost.FindViewById<FrameLayout>(Android.Resource.Id.Tabcontent);
            frame.RemoveAllViews();
            if (child.ContentView != null) frame.AddView(child.ContentView);
            if (LifeState == State.Started || LifeState == State.Resumed) child.MoveTo(LifeState);
        }

        internal override void MoveTo(State target)
        {
            if (target == State.Resumed || target == State.Started)
            {
                base.MoveTo(target);
                CurrentChild?.MoveTo(target);
                return;
            }
            CurrentChild?.MoveTo(State.Started);
            base.MoveTo(target);
            foreach (var c in _children.Values) c.MoveTo(target == State.Destroyed ? State.Destroyed : State.Stopped);
        }
    }

    public abstract class Service : Android.Content.Context
    {
        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            OnStart(intent, startId);
            return StartCommandResult.Sticky;
        }

        public virtual void OnStart(Intent intent, int startId) { }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy() { }

        public void StopSelf() { Device.StopSelf(this, -1); }
    }

    /// <summary>Runs OnHandleIntent on a worker thread, one intent at a time, and stops itself when done.</summary>
    public abstract class IntentService : Service
    {
        readonly Queue<Tuple<Intent, int>> _pending = new Queue<Tuple<Intent, int>>();
        bool _working;

        protected abstract void OnHandleIntent(Intent intent);

        public override IBinder OnBind(Intent intent) { return null; }

        /// <summary>
        /// This IntentService keeps the base OnStartCommand result, Sticky. Android's IntentService
        /// answers NotSticky unless intent redelivery is turned on.
        /// </summary>
        public override void OnStart(Intent intent, int startId)
        {
            lock (_pending)
            {
                _pending.Enqueue(Tuple.Create(intent, startId));
                if (_working) return;
                _working = true;
            }
            new Thread(Work) { IsBackground = true, Name = "IntentService[" + GetType().Name + "]" }.Start();
        }

        void Work()
        {
            while (true)
            {
                Tuple<Intent, int> next;
                lock (_pending)
                {
                    if (_pending.Count == 0) { _working = false; return; }
                    next = _pending.Dequeue();
                }
                // An exception from OnHandleIntent is only logged here, and the next queued intent
                // still runs. On Android, an uncaught exception on this worker thread ends the
                // app's process.
                try { OnHandleIntent(next.Item1); }
                catch (Exception e) { Android.Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: " + e); }
                Device.StopSelf(this, next.Item2);
            }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; private set; }
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly Android.Content.Context Owner;
        internal readonly LinearLayout Window;

        internal Dialog(Android.Content.Context context)
        {
            Owner = context;
            Window = new LinearLayout(context);
        }

        public void Show() { Device.ShowDialog(this); }

        public void Dismiss() { Device.DismissDialog(this); }
    }

    public class AlertDialog : Dialog
    {
        internal AlertDialog(Android.Content.Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly Android.Content.Context _context;
            string _title, _message;
            View _view;
            IListAdapter _adapter;
            EventHandler<DialogClickEventArgs> _itemHandler;
            readonly List<Tuple<string, int, EventHandler<DialogClickEventArgs>>> _buttons = new List<Tuple<string, int, EventHandler<DialogClickEventArgs>>>();

            public Builder(Android.Content.Context context) { _context = context; }

            public Builder SetTitle(string title) { _title = title; return this; }
            public Builder SetMessage(string message) { _message = message; return this; }
            public Builder SetView(View view) { _view = view; return this; }
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { _adapter = adapter; _itemHandler = handler; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add(Tuple.Create(text, -1, handler)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add(Tuple.Create(text, -2, handler)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add(Tuple.Create(text, -3, handler)); return this; }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                var window = dialog.Window;
                if (_title != null) window.AddView(new TextView(_context) { Text = _title });
                if (_message != null) window.AddView(new TextView(_context) { Text = _message });
                if (_view != null) window.AddView(_view);
                if (_adapter != null)
                {
                    var list = new ListView(_context) { Adapter = _adapter };
                    var handler = _itemHandler;
                    list.ItemClick += (s, e) => { handler?.Invoke(dialog, new DialogClickEventArgs(e.Position)); dialog.Dismiss(); };
                    window.AddView(list);
                }
                foreach (var b in _buttons)
                {
                    var button = new Button(_context) { Text = b.Item1 };
                    var which = b.Item2;
                    var handler = b.Item3;
                    button.Click += (s, e) => { handler?.Invoke(dialog, new DialogClickEventArgs(which)); dialog.Dismiss(); };
                    window.AddView(button);
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        ProgressDialog(Android.Content.Context context) : base(context) { }

        /// <summary>
        /// The indeterminate argument is ignored here and a plain ProgressBar is always added.
        /// Android's ProgressDialog applies the indeterminate setting as given.
        /// </summary>
        public static ProgressDialog Show(Android.Content.Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context);
            dialog.Window.AddView(new TextView(context) { Text = title });
            dialog.Window.AddView(new TextView(context) { Text = message });
            dialog.Window.AddView(new ProgressBar(context));
            dialog.Show();
            return dialog;
        }
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal readonly char Kind;
        internal readonly int RequestCode;
        internal readonly Intent Intent;
        internal bool Cancelled;

        PendingIntent(char kind, int requestCode, Intent intent) { Kind = kind; RequestCode = requestCode; Intent = intent; }

        public static PendingIntent GetActivity(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get('a', requestCode, intent, flags); }
        public static PendingIntent GetService(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get('s', requestCode, intent, flags); }
        public static PendingIntent GetBroadcast(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return Get('b', requestCode, intent, flags); }

        internal bool Matches(char kind, int requestCode, Intent intent) { return Kind == kind && RequestCode == requestCode && Intent.FilterEquals(intent); }

        /// <summary>Answers the existing one for an equal intent, or makes one, as the flags say.</summary>
        static PendingIntent Get(char kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Device.PendingIntents)
            {
                var existing = Device.PendingIntents.Find(p => p.Matches(kind, requestCode, intent));
                if ((flags & PendingIntentFlags.NoCreate) != 0) return existing;
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) == 0) return existing;
                if (existing != null) { existing.Cancelled = true; Device.PendingIntents.Remove(existing); }
                var created = new PendingIntent(kind, requestCode, intent.Copy());
                Device.PendingIntents.Add(created);
                return created;
            }
        }

        internal void Send()
        {
            // Sending a cancelled PendingIntent does nothing in this stub. Android throws
            // PendingIntent.CanceledException instead.
            if (Cancelled) return;
            if (Kind == 'a') Application.Context.StartActivity(Intent.Copy());
            else if (Kind == 's') Application.Context.StartService(Intent.Copy());
            else Device.SendBroadcast(Intent.Copy(), false);
        }
    }

    public class AlarmManager : Java.Lang.Object
    {
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Device.SetAlarm(triggerAtMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), intervalMillis, operation);
        }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal PendingIntent ContentIntent;
        /// <summary>
        /// The icon and ticker text are dropped here, and only what SetLatestEventInfo sets is
        /// kept. Android stores both on the notification.
        /// </summary>
        public Notification(int icon, string tickerText) { }

        public void SetLatestEventInfo(Android.Content.Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification) { Device.Notify(id, notification); }
    }
}
