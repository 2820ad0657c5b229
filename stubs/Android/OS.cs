// Stand-in for the Android framework (Mono.Android): Android.OS, with the one UI thread (Looper).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    /// <summary>The UI thread: runs posted actions in time order, one at a time.</summary>
    internal class Looper
    {
        readonly List<Tuple<long, long, Action>> _queue = new List<Tuple<long, long, Action>>();
        long _seq;
        bool _running;
        Thread _thread;

        internal static Looper MainLooper { get; private set; }

        internal static void StartMain()
        {
            if (MainLooper != null) return;
            var looper = new Looper();
            looper._thread = new Thread(looper.Loop) { IsBackground = true, Name = "main" };
            MainLooper = looper;
            looper._thread.Start();
        }

        internal bool IsCurrentThread { get { return Thread.CurrentThread == _thread; } }

        internal void Post(Action action, long delayMillis = 0)
        {
            lock (_queue)
            {
                long due = System.Environment.TickCount64 + Math.Max(0, delayMillis);
                int i = 0;
                while (i < _queue.Count && _queue[i].Item1 <= due) i++;
                _queue.Insert(i, Tuple.Create(due, _seq++, action));
                Monitor.PulseAll(_queue);
            }
        }

        internal void RemoveAll(Func<Action, bool> match)
        {
            lock (_queue) _queue.RemoveAll(t => match(t.Item3));
        }

        /// <summary>True when nothing runs and nothing is due now.</summary>
        internal bool IsIdle
        {
            get
            {
                lock (_queue)
                    return !_running && (_queue.Count == 0 || _queue[0].Item1 > System.Environment.TickCount64);
            }
        }

        void Loop()
        {
            while (true)
            {
                Action action;
                lock (_queue)
                {
                    while (_queue.Count == 0 || _queue[0].Item1 > System.Environment.TickCount64)
                    {
                        int wait = _queue.Count == 0 ? 1000 : (int)Math.Max(1, _queue[0].Item1 - System.Environment.TickCount64);
                        Monitor.Wait(_queue, wait);
                    }
                    action = _queue[0].Item3;
                    _queue.RemoveAt(0);
                    _running = true;
                }
                // An exception from a posted action is only logged, and the loop goes on to the
                // next action, unlike Android, where an uncaught exception on the main thread ends
                // the process.
                try { action(); }
                catch (Exception e) { Android.Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: main " + e); }
                finally { lock (_queue) _running = false; }
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        internal readonly Looper Looper;

        /// <summary>
        /// The handler always uses the main looper here, while Android's parameterless Handler uses
        /// the looper of the thread that creates it.
        /// </summary>
        public Handler() { Looper = Looper.MainLooper; }

        public virtual void HandleMessage(Message msg) { }

        public bool PostDelayed(Action action, long delayMillis) { Looper.Post(action, delayMillis); return true; }

        public Message ObtainMessage() { var m = Message.Obtain(); m.Target = this; return m; }

        public bool SendMessage(Message msg)
        {
            msg.Target = this;
            Looper.Post(() => HandleMessage(msg));
            return true;
        }
    }

    public sealed class Message : Java.Lang.Object
    {
        Bundle _data;
        public int What { get; set; }
        public int Arg1 { get; set; }
        public Messenger ReplyTo { get; set; }
        internal Handler Target { get; set; }
        public Bundle Data { get { return _data ?? (_data = new Bundle()); } set { _data = value; } }

        /// <summary>
        /// Each call makes a new message, where Android takes one from a shared pool.
        /// </summary>
        public static Message Obtain() { return new Message(); }
    }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public sealed class Messenger : Java.Lang.Object
    {
        readonly Handler _target;

        class MessengerBinder : Binder
        {
            internal Handler Target;
        }

        public Messenger(Handler target) { _target = target; }

        public Messenger(IBinder target) { _target = ((MessengerBinder)target).Target; }

        public IBinder Binder { get { return new MessengerBinder { Target = _target }; } }

        public void Send(Message message) { _target.SendMessage(message); }
    }

    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> _map = new Dictionary<string, string>();

        public void PutString(string key, string value) { lock (_map) _map[key] = value; }

        public string GetString(string key)
        {
            lock (_map) return _map.TryGetValue(key, out var v) ? v : null;
        }

        /// <summary>
        /// Ints are stored as their digits, so GetString on a key set by PutInt returns those
        /// digits, while Android's Bundle returns null for a key whose value is not a string.
        /// </summary>
        public void PutInt(string key, int value) { PutString(key, value.ToString()); }

        public int GetInt(string key) { return int.TryParse(GetString(key), out var v) ? v : 0; }

        public bool ContainsKey(string key) { lock (_map) return _map.ContainsKey(key); }

        internal Bundle Copy()
        {
            var b = new Bundle();
            lock (_map) foreach (var kv in _map) b._map[kv.Key] = kv.Value;
            return b;
        }

        internal IEnumerable<KeyValuePair<string, string>> Items { get { lock (_map) return new List<KeyValuePair<string, string>>(_map); } }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("HOME") ?? ".", "sdcard")); }
        }
    }
}
