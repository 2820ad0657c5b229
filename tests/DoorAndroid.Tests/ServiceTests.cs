/*
 * Exercises the background services: alarm-driven notice polling, the notify service's broadcast,
 * the check-progress service, and the download service, both in process and through the launcher
 * run as a child process. Connection is both the service connection and the result callback. Bind
 * waits for the binder, and RunLauncher feeds commands on standard input and returns what the
 * child wrote to standard error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using DoorAndroid.FxService;
using StandIn;
using Xunit;

namespace DoorAndroid.Tests
{
    public class ServiceTests : Phone
    {
        class Connection : Java.Lang.Object, IServiceConnection, ICallbackResult
        {
            public IBinder Binder;
            public readonly List<int> Results = new List<int>();
            public void OnServiceConnected(ComponentName name, IBinder service) { Binder = service; }
            public void OnServiceDisconnected(ComponentName name) { }
            /// <summary>
            /// Results is filled from the service's thread and read by the test, so adds are
            /// locked.
            /// </summary>
            public void OnBackResult(object result) { lock (Results) Results.Add((int)result); }
        }

        static Connection Bind(string action)
        {
            var connection = new Connection();
            // Binding is asynchronous, so the binder is awaited after BindService returns.
            Assert.True(Application.Context.BindService(new Intent(action), connection, Android.Content.Bind.AutoCreate));
            Assert.True(Device.WaitFor(() => connection.Binder != null, 5000));
            return connection;
        }

        [Fact]
        public void NoticePollingNotifiesAndOpensTheNotifyTab()
        {
            LogIn();
            // After login the icon carries notice_main_w. Firing the alarms runs the polling
            // service, which posts a notification for the first community.
            See("iconnotify bg=notice_main_w");
            Device.FireAlarms();
            Assert.True(Device.WaitFor(() => Device.Notifications.Contains("阳光花园新通知: 咔咔开门新通知"), 5000));

            Device.Click("我的");
            Device.Click("buttonlogout");
            See("btn_login");
            // Once the user is logged out, the alarm still runs OnHandleIntent but fetches no
            // count, so the handle log line count does not change.
            int handled = Device.Log.Count(l => l.Contains("get count from handle"));
            Device.FireAlarms();
            Assert.True(Device.WaitFor(() => Device.Log.Count(l => l.Contains("[DoorNotifyService]OnHandleIntent")) >= 2, 5000));
            Assert.Equal(handled, Device.Log.Count(l => l.Contains("get count from handle")));

            Device.OpenNotification(0);
            See("titlebarname \"通知\"");
            See("\"停水通知\"");

            Device.Reset();
            // For the second seeded user no notification appears. The short pause gives a late one
            // time to show before asserting none, and the icon is back to notice_main.
            LogIn("13800000002", "654321");
            Assert.True(Device.WaitFor(() => Device.Log.Any(l => l.Contains("get count from SetCommunity")), 5000));
            Device.FireAlarms();
            Assert.True(Device.WaitFor(() => Device.Log.Any(l => l.Contains("[DoorNotifyService]OnHandleIntent")), 5000));
            System.Threading.Thread.Sleep(500);
            Assert.Empty(Device.Notifications);
            Assert.Contains("iconnotify bg=notice_main\n", Device.Screen());
        }

        [Fact]
        public void NotifyServiceBroadcastsUnreadNotices()
        {
            var connection = Bind("com.telvilin.NotifyService");
            var service = ((NotifyServiceBinder)connection.Binder).GetNotifyService();
            service.UserName = Mobile;
            service.Password = Password;
            service.CommunityId = "1";
            // The started service reads the user from the um extra. Its broadcast reaches
            // NotificationReceiver, which posts the notification, and GetNotifies then yields
            // counts 2, 1 and 0.
            Application.Context.StartService(new Intent("com.telvilin.NotifyService").PutExtra("um", new UserManager(Mobile, Password).ToString()));
            Assert.True(Device.WaitFor(() => Device.Log.Any(l => l.Contains("NotificationReceiverOnReceive")), 5000));
            Assert.True(Device.WaitFor(() => Device.Notifications.Contains("新通知: 咔咔开门新通知"), 5000));
            Assert.Equal(new[] { 2, 1, 0 }, service.GetNotifies().Select(n => n.Count));
            Application.Context.UnbindService(connection);
        }

        [Fact]
        public void CheckProgressFindsTheApprovedUnit()
        {
            CPTaskManager.Instance.Clean();
            CPTaskManager.Instance.Add(new CPTask { CommunityID = "2", UnitName = "1单元" });
            // IsNeedReload is cleared first, so a true value afterwards shows that the approved
            // check set it.
            Locker.IsNeedReload = false;
            Start(typeof(CheckProgressService), "um", new UserManager("13800000002", "654321").ToString());
            Toast("审核通过");
            Assert.True(Locker.IsNeedReload);
            Assert.True(Device.WaitFor(() => Device.Log.Any(l => l.Contains("Check Service stopped")), 5000));
            Assert.Equal(0, CPTaskManager.Instance.Count);

            Device.Reset();
            Start(typeof(CheckProgressService));
            // Without a um extra, the service logs the empty mobile and keeps running.
            Assert.True(Device.WaitFor(() => Device.Log.Any(l => l.Contains("User mobile empty")), 5000));
            Assert.DoesNotContain(Device.Log, l => l.Contains("stopped"));

            Device.Reset();
            Start(typeof(CheckProgressService), "um", new UserManager("13800000002", "wrong").ToString());
            // With a wrong password, the service still logs a status line.
            Assert.True(Device.WaitFor(() => Device.Log.Any(l => l.Contains("STATUS:")), 5000));
        }

        [Fact]
        public void LoginDownloadsAHigherVersion()
        {
            var connection = Bind("com.telvilin.DownloadService");
            var binder = (DownloadServiceBinder)connection.Binder;
            binder.addCallback(connection);
            // An empty URL reports -1 at once. The real download is cancelled while the server
            // holds its reply, so it ends with 0 bytes and no further result.
            binder.startDownload("");
            Assert.Equal(new[] { -1 }, connection.Results);
            Server.Answering.Reset();
            binder.startDownload(System.Environment.GetEnvironmentVariable("DOOR_SERVER") + "/api/lock/droidVersion");
            binder.Cancel();
            Server.Answering.Set();
            Assert.True(Device.WaitFor(() => Device.Log.Any(l => l.Contains("Downloaded 0 bytes")), 5000));
            Assert.Equal(new[] { -1 }, connection.Results);
            Application.Context.UnbindService(connection);

            var seed = Path.Combine(Path.GetTempPath(), "door-seed-" + Guid.NewGuid().ToString("N") + ".json");
            // A copy of the seed claims version 1.1 and runs on its own server. This relies on the
            // seed containing exactly "version": "1.0".
            File.WriteAllText(seed, File.ReadAllText(DoorServer.DefaultSeed).Replace("\"version\": \"1.0\"", "\"version\": \"1.1\""));
            var server = new DoorServer(seed, Package);
            var url = "http://127.0.0.1:" + DoorServer.FreePort();
            server.Start(url + "/");
            try
            {
                var data = NewDataFolder();
                // The commands page the intro to its end and click #6. The newer package must then
                // land byte for byte as Package and be handed on with a VIEW intent naming the
                // file.
                var log = RunLauncher(url, data, "pick viewpagerXML 2", "click #6");
                Assert.Equal(Package, File.ReadAllBytes(Path.Combine(data, "sdcard", "download", "kaka.apk")));
                var start = log.Split('\n').Single(l => l.StartsWith("[outside]"));
                Assert.Contains("act=android.intent.action.VIEW", start);
                Assert.Contains(Path.Combine(data, "sdcard", "download", "kaka.apk"), start);
            }
            finally
            {
                // The extra server is stopped even when an assert fails.
                server.Stop();
            }
        }

        static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "door-launcher-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Runs the launcher as a child process until it exits, and returns what it logged.</summary>
        static string RunLauncher(string server, string data, params string[] commands)
        {
            // Walks up from the test output folder to the launcher's build under examples.
            var launcher = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "examples", "Launcher", "bin", "Debug", "net10.0", "Launcher.dll");
            var info = new ProcessStartInfo("dotnet", "\"" + launcher + "\" --data \"" + data + "\"")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            info.Environment["DOOR_SERVER"] = server;
            using (var process = Process.Start(info))
            {
                var output = process.StandardError.ReadToEndAsync();
                // Standard output is drained although unused, so the child never blocks on a full
                // pipe.
                process.StandardOutput.ReadToEndAsync();
                foreach (var command in commands) process.StandardInput.WriteLine(command);
                bool exited = process.WaitForExit(60000);
                // A child still running after a minute is killed with its process tree before the
                // assert fails.
                if (!exited) process.Kill(true);
                Assert.True(exited);
                return output.Result;
            }
        }

        [Fact]
        public void InstallActivityHandsThePackageToTheInstaller()
        {
            var server = System.Environment.GetEnvironmentVariable("DOOR_SERVER");
            var log = RunLauncher(server, NewDataFolder(), "start InstallActivity name=kaka.apk", "quit");
            var start = log.Split('\n').Single(l => l.StartsWith("[outside]"));
            Assert.Contains("act=android.intent.action.VIEW", start);
            // The package is handed over as a VIEW intent on its download path, with the
            // package-archive MIME type.
            Assert.Contains("/sdcard/download/kaka.apk", start);
            Assert.Contains("typ=application/vnd.android.package-archive", start);

            // A name that climbs out of the download folder starts nothing outside.
            Assert.DoesNotContain("[outside]", RunLauncher(server, NewDataFolder(), "start InstallActivity name=../x.apk", "quit"));
        }
    }
}
