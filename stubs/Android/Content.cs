// Stand-in for the Android framework (Mono.Android): Android.Content, Net, Telephony, Util, Graphics.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using StandIn;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ReorderToFront = 0x00020000,
        BroughtToFront = 0x00400000,
    }

    [Flags]
    public enum Bind { AutoCreate = 1 }

    public class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        public Context ApplicationContext { get { return Application.Context; } }

        public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.System; } }

        public string PackageName { get { return Device.PackageName; } }

        public virtual void StartActivity(Intent intent) { Device.StartActivity(this, intent, -1); }

        public void StartActivity(Type type) { StartActivity(new Intent(this, type)); }

        public ComponentName StartService(Intent service) { return Device.StartService(service); }

        /// <summary>
        /// The flags are ignored, so binding always creates the service, while Android creates it
        /// on bind only when AutoCreate is passed.
        /// </summary>
        public bool BindService(Intent service, IServiceConnection conn, Bind flags) { return Device.BindService(service, conn); }

        public void UnbindService(IServiceConnection conn) { Device.UnbindService(conn); }

        /// <summary>
        /// The receiver permission is ignored here; Android delivers the broadcast only to
        /// receivers that hold it.
        /// </summary>
        public void SendOrderedBroadcast(Intent intent, string receiverPermission) { Device.SendBroadcast(intent, true); }

        public Java.Lang.Object GetSystemService(string name) { return Device.GetSystemService(name); }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { }
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        internal bool Aborted;
        public abstract void OnReceive(Context context, Intent intent);
        public void InvokeAbortBroadcast() { Aborted = true; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryHome = "android.intent.category.HOME";
        internal const string CategoryLauncher = "android.intent.category.LAUNCHER";

        Bundle _extras = new Bundle();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }

        internal string Action;
        internal Android.Net.Uri Data;
        internal string Type;
        internal ActivityFlags Flags;
        internal readonly IList<string> Categories = new List<string>();
        /// <summary>The app class this intent names, when it is explicit.</summary>
        internal Type Component;

        public Intent PutExtra(string name, string value) { _extras.PutString(name, value); return this; }
        public string GetStringExtra(string name) { return _extras.GetString(name); }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent SetPackage(string packageName) { return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        internal Intent Copy()
        {
            var i = (Intent)MemberwiseClone();
            i._extras = _extras.Copy();
            return i;
        }

        /// <summary>Intent.filterEquals: action, data, type, component and categories.</summary>
        internal bool FilterEquals(Intent other)
        {
            // Categories are compared as a joined list, so the order they were added in matters,
            // whereas Android compares them as a set.
            return other != null && Action == other.Action && Equals(Data?.ToString(), other.Data?.ToString())
                && Type == other.Type && Component == other.Component
                && string.Join(",", Categories) == string.Join(",", other.Categories);
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Categories.Count > 0) parts.Add("cat=[" + string.Join(",", Categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Component != null) parts.Add("cmp=" + Component.Name);
            foreach (var kv in _extras.Items) parts.Add(kv.Key + "=" + kv.Value);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) { return new Android.Graphics.Drawables.Drawable(id); }

        /// <summary>
        /// Gives a Color holding the resource id itself, where Android returns the colour the
        /// resource defines.
        /// </summary>
        public Android.Graphics.Color GetColor(int id) { return new Android.Graphics.Color(id); }

        /// <summary>
        /// Always 0 here; Android returns the dimension resource's value in pixels.
        /// </summary>
        public float GetDimension(int id) { return 0f; }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        class StringUri : Uri
        {
            internal string Text;
            public override string ToString() { return Text; }
        }

        public static Uri Parse(string uriString) { return new StringUri { Text = uriString }; }

        public static Uri FromFile(Java.IO.File file) { return new StringUri { Text = "file://" + file.AbsolutePath }; }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>This device has no telephony id.</summary>
        public string DeviceId { get { return null; } }
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public static class Log
    {
        static int Write(char level, string tag, string msg)
        {
            Device.AddLog(level + "/" + tag + ": " + msg);
            return 0;
        }

        public static int Debug(string tag, string msg) { return Write('D', tag, msg); }
        public static int Info(string tag, string msg) { return Write('I', tag, msg); }
        public static int Warn(string tag, string msg) { return Write('W', tag, msg); }
        public static int Error(string tag, string msg) { return Write('E', tag, msg); }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        /// <summary>The colour value, or the colour resource id it was read from.</summary>
        public readonly int Value;

        public Color(int value) { Value = value; }

        public static Color Red { get { return new Color(unchecked((int)0xFFFF0000)); } }

        /// <summary>
        /// Takes hex with or without the '#' and knows no colour names; Android requires the '#'
        /// for hex and also accepts names such as red.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            uint v = Convert.ToUInt32(hex, 16);
            if (hex.Length == 6) v |= 0xFF000000;
            return new Color(unchecked((int)v));
        }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A placeholder carrying the resource id it stands for; no art is drawn.</summary>
    public class Drawable : Java.Lang.Object
    {
        internal readonly int ResourceId;
        internal Drawable(int id) { ResourceId = id; }
    }
}
