/*
 * Runs the log-in screen's flows. FillFields fills the two fields from saved options on first
 * create, and again whenever the screen is brought back with a new intent. The log-in button
 * checks the credentials with the index call on the click's own thread. On success it downloads
 * the user's details before saving them. A separate asynchronous version check can bind the
 * download service, and its connection object later opens the install screen from this activity.
 */
using System;
using System.Json;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using DoorAndroid.BL.Managers;
using DoorAndroid.Config;
using DoorAndroid.Helper;
using RestSharp;
using JsonObject = System.Json.JsonObject;

namespace DoorAndroid
{
    /// <summary>
    /// Log-in screen. The fields start with the last user's saved name and password; a good log in
    /// downloads the user's info, saves them and the profile, and opens Home with the reply of the
    /// index call. On start it asks for the app's version and, when it is higher, downloads the update.
    /// </summary>
    [Activity(Label = "Login", Theme = "@android:style/Theme.NoTitleBar")]
    public class Login : Activity
    {
        const string TAG = "[Login]";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before FillFields and the FindViewById calls, since they look
            // up views inside it.
            SetContentView(Resource.Layout.Login);
            FillFields();
            // Sends empty credentials. CheckVersion receives the reply later, so the screen is not
            // held up by it.
            fxUtil.DoRestfulAsync("", "", API.VERSION, null, Method.GET, CheckVersion, WEBSITE.VERSIONCHECKWEBSITE);

            var ed_username = FindViewById<EditText>(Resource.Id.ed_username);
            var ed_password = FindViewById<EditText>(Resource.Id.ed_password);
            FindViewById<Button>(Resource.Id.btn_login).Click += delegate
            {
                var um = new UserManager();
                try
                {
                    // An ApplicationException from Init is treated as a missing name or password.
                    // The user sees a short prompt and no request is sent.
                    um.Init(ed_username.Text, ed_password.Text);
                }
                catch (ApplicationException)
                {
                    Toast.MakeText(this, "请输入用户名和密码", ToastLength.Short).Show();
                    return;
                }
                um.Load();

                // DoRestful returns the reply text and waits for it. A failure that raises a
                // SystemException from here on ends in the network-failure toast below.
                string res = fxUtil.DoRestful(um.UserMobile, um.Password, API.INDEX);
                try
                {
                    JsonObject json = fxUtil.ParseResponseStr(res);
                    if ((bool)json["success"])
                    {
                        // DownloadInfo runs before Save so the downloaded email, phone, ID and
                        // name are saved with the user. It catches its own failures, so the log in
                        // still goes ahead.
                        DownloadInfo(um);
                        um.Save();
                        fxUtil.SaveOption(USER.LASTUSERNAME, um.UserMobile);
                        // The saved password is what FillFields puts back next time, unless the
                        // screen is reopened with the "quit" extra.
                        fxUtil.SaveOption(USER.LASTPASSWORD, um.Password);
                        var intent = new Intent(this, typeof(Home));
                        intent.PutExtra("um", um.ToString());
                        // Home gets the raw index reply, so it can use it without repeating the
                        // call.
                        intent.PutExtra("login_index_res", res);
                        intent.PutExtra("login", "true");
                        StartActivity(intent);
                    }
                    else
                    {
                        // When the server's message comes out null, a fixed failure text is shown
                        // instead.
                        Toast.MakeText(this, (string)json["message"] ?? "登录失败", ToastLength.Short).Show();
                    }
                }
                catch (SystemException ex)
                {
                    Log.Warn(APP.TAG, TAG + ex.Message);
                    Toast.MakeText(this, "网络连接失败，请检查网络是否连接", ToastLength.Short).Show();
                }
            };

            FindViewById<Button>(Resource.Id.btn_register).Click += delegate
            {
                StartActivity(typeof(Register));
            };
            FindViewById<Button>(Resource.Id.btn_forget_passwd).Click += delegate
            {
                StartActivity(typeof(FindPasswordActivity));
            };
        }

        // Me brings this screen back to the front with the "quit" extra.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The stored Intent is replaced so that FillFields reads this intent's "quit" extra
            // and not the one from the first launch.
            Intent = intent;
            FillFields();
        }

        void DownloadInfo(UserManager um)
        {
            try
            {
                JsonObject json = fxUtil.ParseResponseStr(fxUtil.DoRestful(um.UserMobile, um.Password, API.DOWNINFO));
                // A failed download is only logged, and the user keeps whatever fields it already
                // had.
                if (!(bool)json["success"])
                {
                    Log.Warn(APP.TAG, TAG + "Download Info failed");
                    return;
                }
                JsonValue data = json["data"];
                // If one setter throws ArgumentException, the fields set before it keep their new values.
                try
                {
                    um.SetEmail((string)data["email"]);
                    um.SetPhone((string)data["mobile"]);
                    um.SetID((string)data["idNumber"]);
                    um.SetName((string)data["name"]);
                }
                catch (ArgumentException e)
                {
                    Log.Debug(APP.TAG, TAG + "Login response download data:" + e.Message);
                }
            }
            catch (SystemException ex)
            {
                Log.Warn(APP.TAG, TAG + "Download Info " + ex.Message);
            }
        }

        // Runs on a RestSharp worker thread.
        void CheckVersion(IRestResponse response, RestRequestAsyncHandle handle)
        {
            try
            {
                JsonObject json = fxUtil.ParseResponseStr(response.Content);
                if ((bool)json["success"] && fxUtil.CompareVersion((string)json["data"]["version"], WEBSITE.VERSION) > 0)
                {
                    // Binding goes through ApplicationContext with the action intent, and
                    // AutoCreate starts the service if it is not running. The connection keeps
                    // this activity so it can start the install screen later.
                    ApplicationContext.BindService(new Intent("com.telvilin.DownloadService"), new DownloadServiceConnection(this), Bind.AutoCreate);
                }
            }
            catch (SystemException ex)
            {
                Log.Warn(APP.TAG, TAG + "Version check " + ex.Message);
            }
        }

        class DownloadServiceConnection : Java.Lang.Object, IServiceConnection, ICallbackResult
        {
            Login activity;

            public DownloadServiceConnection(Login activity)
            {
                this.activity = activity;
            }

            public void OnServiceConnected(ComponentName name, IBinder service)
            {
                // The binder is cast straight to DownloadServiceBinder, so this works only when
                // the service returns that binder.
                var binder = (DownloadServiceBinder)service;
                binder.addCallback(this);
                // The download address is the version-check server's base plus the UPDATEVERSION
                // path.
                binder.startDownload(fxUtil.Server(WEBSITE.VERSIONCHECKWEBSITE) + API.UPDATEVERSION);
            }

            public void OnServiceDisconnected(ComponentName name)
            {
            }

            public void OnBackResult(object result)
            {
                // The result is unboxed as an int. Only 100 opens the install screen, with
                // DownloadHelper.FileName; any other value does nothing.
                if ((int)result == 100)
                {
                    var intent = new Intent(activity, typeof(InstallActivity));
                    intent.PutExtra("name", DownloadHelper.FileName);
                    activity.StartActivity(intent);
                }
            }
        }

        void FillFields()
        {
            var lastName = OptionManager.GetOption(USER.LASTUSERNAME);
            var lastPassword = OptionManager.GetOption(USER.LASTPASSWORD);
            // Reopening with a non-empty "quit" extra clears and saves the stored password. The
            // password field then comes up empty while the user name stays.
            if (!string.IsNullOrEmpty(Intent.GetStringExtra("quit")) && lastPassword != null)
            {
                lastPassword.Content = "";
                OptionManager.SaveOption(lastPassword);
            }
            // A missing option leaves the field empty.
            FindViewById<EditText>(Resource.Id.ed_username).Text = lastName == null ? "" : lastName.Content;
            FindViewById<EditText>(Resource.Id.ed_password).Text = lastPassword == null ? "" : lastPassword.Content;
        }
    }
}
