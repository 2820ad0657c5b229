// Stand-in for the Android framework (Mono.Android): StandIn.Device, the host's control surface, and the
// system's part (activity stack, services, broadcasts, alarms, notifications) that the framework classes call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Device
    {
        class ServiceRecord
        {
            internal Service Instance;
            internal bool Started;
            internal int LastStartId;
            internal readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
        }

        internal static Assembly App;
        internal static string PackageName;
        internal static View FocusedView;
        internal static readonly List<PendingIntent> PendingIntents = new List<PendingIntent>();
        static readonly List<Activity> Stack = new List<Activity>();
        static readonly List<Dialog> Dialogs = new List<Dialog>();
        static readonly Dictionary<Type, ServiceRecord> Services = new Dictionary<Type, ServiceRecord>();
        static readonly List<Tuple<PendingIntent, Timer>> Alarms = new List<Tuple<PendingIntent, Timer>>();
        static readonly List<Tuple<int, Notification>> Posted = new List<Tuple<int, Notification>>();
        static readonly Dictionary<string, Java.Lang.Object> SystemServices = new Dictionary<string, Java.Lang.Object>
        {
            { Context.AlarmService, new AlarmManager() },
            { Context.NotificationService, new NotificationManager() },
            { Context.TelephonyService, new Android.Telephony.TelephonyManager() },
        };
        static List<View> _numbered = new List<View>();

        static readonly List<string> Shown = new List<string>();
        static readonly List<string> Logged = new List<string>();
        static readonly List<Intent> Outside = new List<Intent>();

        public static List<string> Toasts { get { lock (Shown) return Shown.ToList(); } }
        public static List<string> Log { get { lock (Logged) return Logged.ToList(); } }
        public static List<Intent> OutsideStarts { get { lock (Outside) return Outside.ToList(); } }

        /// <summary>The notifications shown, each as its title and text.</summary>
        public static List<string> Notifications
        {
            get { lock (Posted) return Posted.Select(p => p.Item2.Title + ": " + p.Item2.Text).ToList(); }
        }

        public static Activity Top { get { lock (Stack) return Stack.LastOrDefault(); } }

        /// <summary>Sets HOME to dataDir (the app's files in dataDir/Documents, the sd card in dataDir/sdcard) and starts the UI thread.</summary>
        public static void Start(Assembly app, string dataDir)
        {
            dataDir = Path.GetFullPath(dataDir);
            System.Environment.SetEnvironmentVariable("HOME", dataDir);
            Directory.CreateDirectory(Path.Combine(dataDir, "Documents"));
            Directory.CreateDirectory(Path.Combine(dataDir, "sdcard", "download"));
            if (App != null) return;
            App = app;
            using (var manifest = app.GetManifestResourceStream("AndroidManifest.xml"))
                PackageName = (string)XDocument.Load(manifest).Root.Attribute("package");
            Looper.StartMain();
        }

        /// <summary>Starts the launcher activity, as the home screen does.</summary>
        public static void Launch()
        {
            var main = App.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Launch(new Intent(Intent.ActionMain) { Component = main }.AddCategory(Intent.CategoryLauncher));
        }

        /// <summary>An explicit start of an activity or service, as `am start` does.</summary>
        public static void Launch(Intent intent)
        {
            if (intent.Component != null && typeof(Service).IsAssignableFrom(intent.Component)) Application.Context.StartService(intent);
            else Application.Context.StartActivity(intent);
            WaitIdle();
        }

        // ---- the host's actions ----

        public static string Screen()
        {
            return OnUi(() =>
            {
                var sb = new StringBuilder();
                _numbered = new List<View>();
                var root = Window();
                if (root != null) Dump(root, 0, sb);
                return sb.ToString();
            });
        }

        public static void Type(string target, string text)
        {
            OnUi(() => { var v = (TextView)Find(target); v.RequestFocus(); v.Text = text; return 0; });
            WaitIdle();
        }

        public static void Click(string target)
        {
            OnUi(() =>
            {
                for (var v = Find(target); v != null; v = v.Parent as View)
                {
                    if (!v.Enabled) return 0;
                    if (v.HasClickHandler) { v.PerformClick(); return 0; }
                    if (v.Parent is AdapterView list && !(list is ExpandableListView)) { list.PerformItemClick(list.Children.IndexOf(v)); return 0; }
                }
                return 0;
            });
            WaitIdle();
        }

        /// <summary>Spinner selection, list row click, dialog item or pager page.</summary>
        public static void Pick(string target, int position)
        {
            OnUi(() =>
            {
                for (var v = Find(target); v != null; v = v.Parent as View)
                {
                    if (v is Spinner spinner) { spinner.SetSelection(position); break; }
                    if (v is AdapterView list) { list.PerformItemClick(position); break; }
                    if (v is Android.Support.V4.View.ViewPager pager) { pager.CurrentItem = position; break; }
                }
                return 0;
            });
            WaitIdle();
        }

        public static void Back()
        {
            OnUi(() =>
            {
                var dialog = TopDialog();
                if (dialog != null) { dialog.Dismiss(); return 0; }
                var top = Top;
                if (top == null) return 0;
                var e = new KeyEvent(KeyEventActions.Down, Keycode.Back);
                var child = (top as TabActivity)?.CurrentChild;
                if (child == null || !child.OnKeyDown(Keycode.Back, e)) top.OnKeyDown(Keycode.Back, e);
                return 0;
            });
            WaitIdle();
        }

        public static void OpenNotification(int index)
        {
            PendingIntent intent;
            lock (Posted) intent = Posted[index].Item2.ContentIntent;
            intent?.Send();
            WaitIdle();
        }

        public static void FireAlarms()
        {
            List<PendingIntent> alarms;
            lock (Alarms) alarms = Alarms.Select(a => a.Item1).ToList();
            foreach (var a in alarms) a.Send();
            WaitIdle();
        }

        /// <summary>Polls the condition on the UI thread until it holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int ms)
        {
            var end = System.Environment.TickCount64 + ms;
            while (true)
            {
                if (OnUi(condition)) return true;
                if (System.Environment.TickCount64 > end) return false;
                Thread.Sleep(20);
            }
        }

        /// <summary>Closes every window, stops every service and alarm, and forgets what was shown.</summary>
        public static void Reset()
        {
            OnUi(() =>
            {
                lock (Dialogs) Dialogs.Clear();
                List<Activity> all;
                lock (Stack) { all = Enumerable.Reverse(Stack).ToList(); Stack.Clear(); }
                foreach (var a in all) a.MoveTo(Activity.State.Destroyed);
                List<ServiceRecord> services;
                lock (Services) { services = Services.Values.ToList(); Services.Clear(); }
                foreach (var s in services) s.Instance.OnDestroy();
                lock (Alarms) { foreach (var a in Alarms) a.Item2.Dispose(); Alarms.Clear(); }
                lock (PendingIntents) PendingIntents.Clear();
                lock (Posted) Posted.Clear();
                lock (Shown) Shown.Clear();
                lock (Logged) Logged.Clear();
                lock (Outside) Outside.Clear();
                FocusedView = null;
                return 0;
            });
            WaitIdle();
        }

        /// <summary>Waits until the UI thread has nothing to run now.</summary>
        public static void WaitIdle()
        {
            int quiet = 0;
            while (quiet < 3)
            {
                Thread.Sleep(5);
                quiet = Looper.MainLooper.IsIdle ? quiet + 1 : 0;
            }
        }

        static T OnUi<T>(Func<T> func)
        {
            if (Looper.MainLooper.IsCurrentThread) return func();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null) throw new InvalidOperationException(error.Message, error);
            return result;
        }

        static Dialog TopDialog()
        {
            var top = Top;
            lock (Dialogs) return Dialogs.LastOrDefault(d => d.Owner == top || (d.Owner as Activity)?.ParentActivity == top);
        }

        static View Window() { return TopDialog()?.Window ?? Top?.ContentView; }

        /// <summary>A target: `#N` from the last Screen(), an id name, or a view's visible text.</summary>
        static View Find(string target)
        {
            if (target.StartsWith("#") && int.TryParse(target.Substring(1), out var n)) return _numbered[n];
            var all = new List<View>();
            Collect(Window(), all);
            return all.FirstOrDefault(v => Layouts.IdName(v.Id) == target)
                ?? all.FirstOrDefault(v => v.ShownText == target)
                ?? throw new ArgumentException("no view " + target + " on the screen");
        }

        static void Collect(View v, List<View> all)
        {
            if (v == null || v.Visibility != ViewStates.Visible) return;
            all.Add(v);
            if (v is ViewGroup g) foreach (var c in g.Children) Collect(c, all);
        }

        static void Dump(View v, int depth, StringBuilder sb)
        {
            var line = new StringBuilder(new string(' ', depth * 2));
            line.Append('#').Append(_numbered.Count).Append(' ').Append(v.GetType().Name);
            _numbered.Add(v);
            var id = Layouts.IdName(v.Id);
            if (id != null) line.Append(' ').Append(id);
            if (v.ShownText != null) line.Append(" \"").Append(v.ShownText).Append('"');
            if (!v.Enabled) line.Append(" [disabled]");
            if (v.Visibility != ViewStates.Visible) line.Append(" [hidden]");
            var drawables = Layouts.Names("Drawable");
            if (v.BackgroundResource != 0) line.Append(" bg=").Append(drawables.TryGetValue(v.BackgroundResource, out var bg) ? bg : v.BackgroundResource.ToString());
            if (v is ImageView image && image.ImageResource != 0) line.Append(" img=").Append(drawables.TryGetValue(image.ImageResource, out var img) ? img : image.ImageResource.ToString());
            sb.AppendLine(line.ToString());
            if (v.Visibility == ViewStates.Visible && v is ViewGroup g) foreach (var c in g.Children) Dump(c, depth + 1, sb);
        }

        // ---- the system's part, called by the framework classes ----

        internal static void AddToast(string text)
        {
            lock (Shown) Shown.Add(text);
            Console.Error.WriteLine("[toast] " + text);
        }

        internal static void AddLog(string line)
        {
            lock (Logged) Logged.Add(line);
            Console.Error.WriteLine(line);
        }

        internal static void MoveFocus(View view)
        {
            var old = FocusedView;
            if (old == view) return;
            FocusedView = view;
            old?.OnFocusChanged(false);
            view?.OnFocusChanged(true);
        }

        internal static Java.Lang.Object GetSystemService(string name) { return SystemServices.TryGetValue(name, out var s) ? s : null; }

        static Type Resolve(Intent intent, Type kind)
        {
            if (intent.Component != null) return intent.Component;
            // Implicit matching looks only at the action and categories: data and type in a filter
            // are not checked, and an activity need not declare the default category, both of
            // which Android requires.
            return App.GetTypes().FirstOrDefault(t => kind.IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
                f.Actions.Contains(intent.Action) && intent.Categories.All(c => f.Categories != null && f.Categories.Contains(c))));
        }

        internal static Activity NewActivity(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent.Copy();
            return activity;
        }

        /// <summary>
        /// An intent for something outside the app is recorded at once; an activity of the app is
        /// started from the UI thread after the current call, as on Android.
        /// </summary>
        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            var type = Resolve(intent, typeof(Activity));
            if (type == null)
            {
                // An unresolved intent is only recorded for the host, while Android would hand it
                // to another app or throw ActivityNotFoundException when none can take it.
                lock (Outside) Outside.Add(intent);
                Console.Error.WriteLine("[outside] " + intent);
                return;
            }
            Looper.MainLooper.Post(() =>
            {
                var top = Top;
                var existing = (intent.Flags & ActivityFlags.ReorderToFront) != 0 ? Stack.LastOrDefault(a => a.GetType() == type) : null;
                if (existing == top && existing != null) { existing.NewIntent(intent.Copy()); return; }
                top?.MoveTo(Activity.State.Started);
                if (existing != null)
                {
                    lock (Stack) { Stack.Remove(existing); Stack.Add(existing); }
                    existing.NewIntent(intent.Copy());
                }
                else
                {
                    var explicitIntent = intent.Copy();
                    explicitIntent.Component = type;
                    existing = NewActivity(explicitIntent);
                    existing.ResultTo = requestCode >= 0 ? from as Activity : null;
                    existing.RequestCode = requestCode;
                    lock (Stack) Stack.Add(existing);
                    existing.Create();
                }
                existing.MoveTo(Activity.State.Resumed);
                top?.MoveTo(Activity.State.Stopped);
            });
        }

        internal static void Finish(Activity activity)
        {
            Looper.MainLooper.Post(() =>
            {
                if (activity.ParentActivity != null) { activity.ParentActivity.Finish(); return; }
                bool wasTop = activity == Top;
                lock (Stack) if (!Stack.Remove(activity)) return;
                lock (Dialogs) Dialogs.RemoveAll(d => d.Owner == activity);
                if (wasTop)
                {
                    activity.MoveTo(Activity.State.Started);
                    var below = Top;
                    if (below != null)
                    {
                        below.MoveTo(Activity.State.Started);
                        activity.ResultTo?.DeliverResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                        below.MoveTo(Activity.State.Resumed);
                    }
                }
                activity.MoveTo(Activity.State.Destroyed);
            });
        }

        internal static void ShowDialog(Dialog dialog)
        {
            lock (Dialogs) if (!Dialogs.Contains(dialog)) Dialogs.Add(dialog);
        }

        internal static void DismissDialog(Dialog dialog)
        {
            lock (Dialogs) Dialogs.Remove(dialog);
        }


        static ServiceRecord Record(Type type)
        {
            ServiceRecord record;
            lock (Services)
            {
                if (Services.TryGetValue(type, out record)) return record;
                record = Services[type] = new ServiceRecord { Instance = (Service)Activator.CreateInstance(type) };
            }
            record.Instance.OnCreate();
            return record;
        }

        internal static ComponentName StartService(Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) return null;
            Looper.MainLooper.Post(() =>
            {
                var record = Record(type);
                record.Started = true;
                record.Instance.OnStartCommand(intent, 0, ++record.LastStartId);
            });
            return new ComponentName(PackageName, type.FullName);
        }

        internal static void StopSelf(Service service, int startId)
        {
            Looper.MainLooper.Post(() =>
            {
                ServiceRecord record;
                lock (Services) if (!Services.TryGetValue(service.GetType(), out record) || record.Instance != service) return;
                if (startId == -1 || startId == record.LastStartId) record.Started = false;
                StopIfUnused(record);
            });
        }

        static void StopIfUnused(ServiceRecord record)
        {
            if (record.Started || record.Connections.Count > 0) return;
            lock (Services) Services.Remove(record.Instance.GetType());
            record.Instance.OnDestroy();
        }

        internal static bool BindService(Intent intent, IServiceConnection connection)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null) return false;
            Looper.MainLooper.Post(() =>
            {
                var record = Record(type);
                record.Connections.Add(connection);
                // OnBind runs on every bind here, while Android calls it once per distinct intent
                // and hands the cached binder to later clients binding with an equal intent.
                var binder = record.Instance.OnBind(intent);
                if (binder != null) connection.OnServiceConnected(new ComponentName(PackageName, type.FullName), binder);
            });
            return true;
        }

        internal static void UnbindService(IServiceConnection connection)
        {
            Looper.MainLooper.Post(() =>
            {
                ServiceRecord record;
                lock (Services) record = Services.Values.FirstOrDefault(r => r.Connections.Contains(connection));
                if (record == null) return;
                // Android calls onUnbind when the last client leaves a bound service; nothing like
                // it runs here before the service is stopped.
                record.Connections.Remove(connection);
                StopIfUnused(record);
            });
        }

        /// <summary>Reaches the manifest receivers of the action, in priority order; an ordered one can be aborted.</summary>
        internal static void SendBroadcast(Intent intent, bool ordered)
        {
            Looper.MainLooper.Post(() =>
            {
                // Matching uses only the action of the first filter naming it; the intent's
                // categories and data are not checked against the filter as Android does, and
                // receivers registered at run time are never reached.
                var receivers = App.GetTypes()
                    .Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && t.GetCustomAttribute<BroadcastReceiverAttribute>() != null)
                    .Select(t => Tuple.Create(t, t.GetCustomAttributes<IntentFilterAttribute>().FirstOrDefault(f => f.Actions.Contains(intent.Action))))
                    .Where(t => t.Item2 != null)
                    .OrderByDescending(t => t.Item2.Priority);
                // Even a broadcast that is not ordered reaches its receivers one at a time in
                // priority order on the UI thread, whereas Android gives no order for such a
                // broadcast.
                foreach (var r in receivers)
                {
                    var receiver = (BroadcastReceiver)Activator.CreateInstance(r.Item1);
                    receiver.OnReceive(Application.Context, intent);
                    if (ordered && receiver.Aborted) break;
                }
            });
        }

        internal static void SetAlarm(long dueMillis, long intervalMillis, PendingIntent operation)
        {
            lock (Alarms)
            {
                foreach (var old in Alarms.Where(a => a.Item1.Matches(operation.Kind, operation.RequestCode, operation.Intent)).ToList())
                {
                    old.Item2.Dispose();
                    Alarms.Remove(old);
                }
                var timer = new Timer(_ => operation.Send(), null, Math.Max(0, dueMillis), intervalMillis);
                Alarms.Add(Tuple.Create(operation, timer));
            }
        }

        internal static void Notify(int id, Notification notification)
        {
            lock (Posted)
            {
                Posted.RemoveAll(p => p.Item1 == id);
                Posted.Add(Tuple.Create(id, notification));
            }
            Console.Error.WriteLine("[notification] " + notification.Title + ": " + notification.Text);
        }
    }
}
