/*
 * Shared base for every test class. The static constructor starts one DoorServer on a free local
 * port, points the app at it through DOOR_SERVER, and starts Device on a fresh data folder. The
 * instance constructor runs before each test and resets the device, the server and the option
 * store. Because these are shared, assembly-wide parallelism is off. The helpers wait up to five
 * seconds, dump the screen or toasts on failure, and read screen lines whose first token is a #N
 * handle.
 */
using System;
using System.IO;
using System.Linq;
using Android.Content;
using DoorAndroid.BL.Managers;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DoorAndroid.Tests
{
    /// <summary>One DoorServer and one Device for the run; each test starts from a fresh screen and seed.</summary>
    public abstract class Phone
    {
        public const string Mobile = "13800000001";
        public const string Password = "123456";
        protected static readonly DoorServer Server;
        /// <summary>
        /// The served download: 20000 bytes of a repeating pattern, so comparing a download byte
        /// for byte catches truncation or reordering.
        /// </summary>
        protected static readonly byte[] Package = Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray();

        static Phone()
        {
            var port = DoorServer.FreePort();
            Server = new DoorServer(DoorServer.DefaultSeed, Package) { Output = new StringWriter() };
            Server.Start("http://127.0.0.1:" + port + "/");
            Environment.SetEnvironmentVariable("DOOR_SERVER", "http://127.0.0.1:" + port);
            var data = Path.Combine(Path.GetTempPath(), "door-tests-" + Guid.NewGuid().ToString("N"));
            Device.Start(typeof(Main).Assembly, data);
        }

        protected Phone()
        {
            Device.Reset();
            Server.Reset();
            foreach (var option in OptionManager.GetOptions()) OptionManager.DeleteOption(option.ID);
        }

        protected static void Start(Type activity, params string[] extras)
        {
            var intent = new Intent(Android.App.Application.Context, activity);
            // Extras come in key/value pairs, and a trailing key with no value is ignored.
            for (int i = 0; i + 1 < extras.Length; i += 2) intent.PutExtra(extras[i], extras[i + 1]);
            Device.Launch(intent);
        }

        protected static void See(string text)
        {
            Assert.True(Device.WaitFor(() => Device.Screen().Contains(text), 5000), "not on the screen: " + text + "\n" + Device.Screen());
        }

        protected static void Toast(string text)
        {
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains(text), 5000), "no toast " + text + " in: " + string.Join(" | ", Device.Toasts));
        }

        /// <summary>Clicks while the server holds its answers; true when the UI thread was free before the answer came.</summary>
        protected static bool ClickWhileServerWaits(string target)
        {
            // Reset holds the server's replies while the click runs on another task. If the click
            // returns within three seconds, the UI did not wait on the network. Set then releases
            // the reply, and the second Wait lets the click finish.
            Server.Answering.Reset();
            var click = System.Threading.Tasks.Task.Run(() => Device.Click(target));
            bool free = click.Wait(3000);
            Server.Answering.Set();
            click.Wait();
            return free;
        }

        /// <summary>`#N` of the first view whose screen line holds the mark.</summary>
        protected static string NumberOf(string mark)
        {
            return Device.Screen().Split('\n').First(l => l.Contains(mark)).Trim().Split(' ')[0];
        }

        /// <summary>The button drawn just before the label of a door or sub ID.</summary>
        protected static string ButtonBefore(string label)
        {
            var lines = Device.Screen().Split('\n');
            int at = Array.FindIndex(lines, l => l.Contains("\"" + label + "\""));
            // Keeps the last Button among the lines up to and including the label's line. If the
            // label is missing, at is -1 and Last throws.
            var button = lines.Take(at + 1).Last(l => l.Contains(" Button "));
            return button.Trim().Split(' ')[0];
        }

        protected static void LogIn(string mobile = Mobile, string password = Password)
        {
            Start(typeof(Login));
            Device.Type("ed_username", mobile);
            Device.Type("ed_password", password);
            Device.Click("btn_login");
            See("spinner_area");
            // The door list has loaded once a TableRow appears, or once the no-doors view is
            // followed by an indented line.
            Assert.True(Device.WaitFor(() => Device.Screen().Contains("TableRow") || Device.Screen().Contains("ll_noDoors\n  "), 5000));
        }
    }
}
