using System;
using System.Json;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using DoorAndroid.BL.Managers;
using DoorAndroid.Config;

namespace DoorAndroid
{
    /// <summary>
    /// Log-in screen. The fields start with the last user's saved name and password; a good log in
    /// saves them and the profile, and opens Home with the reply of the index call.
    /// </summary>
    [Activity(Label = "Login", Theme = "@android:style/Theme.NoTitleBar")]
    public class Login : Activity
    {
        const string TAG = "[Login]";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Login);
            FillFields();

            var ed_username = FindViewById<EditText>(Resource.Id.ed_username);
            var ed_password = FindViewById<EditText>(Resource.Id.ed_password);
            FindViewById<Button>(Resource.Id.btn_login).Click += delegate
            {
                var um = new UserManager();
                try
                {
                    um.Init(ed_username.Text, ed_password.Text);
                }
                catch (ApplicationException)
                {
                    Toast.MakeText(this, "请输入用户名和密码", ToastLength.Short).Show();
                    return;
                }
                um.Load();

                string res = fxUtil.DoRestful(um.UserMobile, um.Password, API.INDEX);
                try
                {
                    JsonObject json = fxUtil.ParseResponseStr(res);
                    if ((bool)json["success"])
                    {
                        um.Save();
                        fxUtil.SaveOption(USER.LASTUSERNAME, um.UserMobile);
                        fxUtil.SaveOption(USER.LASTPASSWORD, um.Password);
                        var intent = new Intent(this, typeof(Home));
                        intent.PutExtra("um", um.ToString());
                        intent.PutExtra("login_index_res", res);
                        intent.PutExtra("login", "true");
                        StartActivity(intent);
                    }
                    else
                    {
                        Toast.MakeText(this, (string)json["message"] ?? "登录失败", ToastLength.Short).Show();
                    }
                }
                catch (SystemException ex)
                {
                    Log.Warn("DoorDroid", TAG + ex.Message);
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
            Intent = intent;
            FillFields();
        }

        void FillFields()
        {
            var lastName = OptionManager.GetOption(USER.LASTUSERNAME);
            var lastPassword = OptionManager.GetOption(USER.LASTPASSWORD);
            if (!string.IsNullOrEmpty(Intent.GetStringExtra("quit")) && lastPassword != null)
            {
                lastPassword.Content = "";
                OptionManager.SaveOption(lastPassword);
            }
            FindViewById<EditText>(Resource.Id.ed_username).Text = lastName == null ? "" : lastName.Content;
            FindViewById<EditText>(Resource.Id.ed_password).Text = lastPassword == null ? "" : lastPassword.Content;
        }
    }
}
