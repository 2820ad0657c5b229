// The phone's part: starts the web server stand-in (unless DOOR_SERVER is given), points the app at it,
// starts the Device with the app, launches the launcher activity, then takes one command a line.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using StandIn;

static class Program
{
    /// <summary>
    /// Counts of toasts, notifications and outside starts already printed. Show prints only the
    /// entries added since the last command, then moves these counts up.
    /// </summary>
    static int _toasts, _notifications, _outside;

    static void Main(string[] args)
    {
        var dataIndex = Array.IndexOf(args, "--data");
        // A missing "--data" flag, or one given as the last argument with no folder after it,
        // falls back to the "device-data" folder.
        var dataDir = dataIndex >= 0 && dataIndex + 1 < args.Length ? args[dataIndex + 1] : "device-data";
        var app = typeof(DoorAndroid.Main).Assembly;
        // The local server starts only when DOOR_SERVER is unset or empty; a value set beforehand
        // keeps the app on that server.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DOOR_SERVER")))
        {
            var address = "http://127.0.0.1:" + DoorServer.FreePort() + "/";
            new DoorServer(DoorServer.DefaultSeed, File.ReadAllBytes(app.Location)).Start(address);
            // Set before Device.Start runs the app, so the app can already read the address.
            Environment.SetEnvironmentVariable("DOOR_SERVER", address.TrimEnd('/'));
        }
        Device.Start(app, dataDir);
        Device.Launch();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The split makes at most three parts, so typed text keeps its inner spaces. For
            // example, "type name John Smith" gives "type", "name" and "John Smith".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                switch (words[0])
                {
                    case "quit": return;
                    case "show": break;
                    case "type": Device.Type(words[1], words.Length > 2 ? words[2] : ""); break;
                    case "click": Device.Click(words[1]); break;
                    case "pick": Device.Pick(words[1], int.Parse(words[2])); break;
                    case "back": Device.Back(); break;
                    case "wait": Thread.Sleep(int.Parse(words[1])); break;
                    // The start command splits the whole line again without a limit, because it
                    // takes any number of key=value words after the class name.
                    case "start": Device.Launch(StartIntent(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))); break;
                    case "alarms": Device.FireAlarms(); break;
                    case "notification": Device.OpenNotification(int.Parse(words[1])); break;
                    // An unknown word prints the help text, and continue skips Show, so the screen
                    // is not printed again.
                    default: Console.WriteLine("commands: show, type T TEXT, click T, pick T N, back, wait MS, start CLASS [key=value ...], alarms, notification N, quit"); continue;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
            {
                // A missing argument gives IndexOutOfRangeException and a bad number gives
                // FormatException. These four kinds are printed and the loop goes on. Any other
                // exception ends the program.
                Console.WriteLine("! " + e.Message);
            }
            Show();
        }
    }

    /// <summary>An explicit intent for an activity or service of the app, with string extras.</summary>
    static Intent StartIntent(string[] words)
    {
        // The type matches by short or full name, and the first match wins. First throws
        // InvalidOperationException when nothing matches, and Main catches it.
        var type = typeof(DoorAndroid.Main).Assembly.GetTypes().First(t => t.Name == words[1] || t.FullName == words[1]);
        var intent = new Intent(Android.App.Application.Context, type);
        // The split keeps everything after the first '=', so "a=b=c" gives key a and value "b=c".
        // A word with no '=' gets an empty value.
        foreach (var pair in words.Skip(2).Select(w => w.Split('=', 2)))
            intent.PutExtra(pair[0], pair.Length > 1 ? pair[1] : "");
        return intent;
    }

    /// <summary>Lets replies from the server arrive, then prints the screen and what is new.</summary>
    static void Show()
    {
        // seen starts at -1, so the first round never breaks. After that the loop stops once the
        // log and toast totals stay the same across one 250 ms pause, or after 20 rounds, about
        // five seconds.
        for (int i = 0, seen = -1; i < 20; i++)
        {
            Device.WaitIdle();
            var now = Device.Log.Count + Device.Toasts.Count;
            if (now == seen) break;
            seen = now;
            Thread.Sleep(250);
        }
        Console.Write(Device.Screen());
        // The notifications are read once, so the entries printed and the count saved come from
        // the same list.
        var notifications = Device.Notifications;
        foreach (var t in Device.Toasts.Skip(_toasts).ToList()) Console.WriteLine("toast: " + t);
        foreach (var n in notifications.Skip(_notifications)) Console.WriteLine("notification: " + n);
        foreach (var o in Device.OutsideStarts.Skip(_outside).ToList()) Console.WriteLine("outside start: " + o);
        _toasts = Device.Toasts.Count;
        _notifications = notifications.Count;
        _outside = Device.OutsideStarts.Count;
        Console.WriteLine("----");
    }
}
