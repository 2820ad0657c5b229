/*
 * Screen for changing the signed-in user's password; the user name and password arrive as intent
 * extras and authenticate the REST call. A click on OK is first throttled through
 * fxUtil.IsLongPress with a stored timestamp, then the three fields are checked locally. Only
 * after that are the old password and both copies of the new one posted to API.PASSWORD. The reply
 * is handled on the UI thread: a failure shows the server message, and a success brings the Login
 * screen to the front.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using DoorAndroid.BL.Managers;
using System.Json;
using JsonObject = System.Json.JsonObject;
using RestSharp;
using Android.Util;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Activity(Label = "ModifyPasswd", Theme = "@android:style/Theme.NoTitleBar")]
    public class ModifyPasswd : Activity
    {
        // 上次点击的时间
        DateTime old_datetime;
        /// <summary>
        /// Credentials from the launching intent, used only to authenticate the password-change
        /// request.
        /// </summary>
        string _username;
        string _password;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Sets the starting timestamp before any click, so the first click on OK is judged
            // against the moment the screen was created.
            old_datetime = DateTime.Now;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ModifyPassword);
            _username = Intent.GetStringExtra("username");
            _password = Intent.GetStringExtra("password");
            var ed_old_password = FindViewById<EditText>(Resource.Id.modify_password_old_pwd);
            var ed_new_password = FindViewById<EditText>(Resource.Id.modify_password_new_pwd);
            var ed_repeat_password = FindViewById<EditText>(Resource.Id.modify_password_repeat_pwd);
            var img_yes = FindViewById<ImageView>(Resource.Id.modify_password_yes);
            var img_no = FindViewById<ImageView>(Resource.Id.modify_password_no);

            Button btn_ok = FindViewById<Button>(Resource.Id.modify_password_ok);
            Button btn_cancel = FindViewById<Button>(Resource.Id.modify_password_cancel);

            btn_ok.Click += delegate
            {
                // The timestamp is passed by reference, so the check can update it; when it
                // returns false with the 500 value, the click is dropped without any message.
                if(!fxUtil.IsLongPress(ref old_datetime, 500))
                {
                    return;
                }
                // 验证密码
                if (string.IsNullOrEmpty(ed_old_password.Text))
                {
                    Toast.MakeText(this, "请输入旧密码", ToastLength.Short).Show();
                    return;
                }
                if (string.IsNullOrEmpty(ed_new_password.Text))
                {
                    Toast.MakeText(this, "请输入新密码", ToastLength.Short).Show();
                    return;
                }
                if (string.IsNullOrEmpty(ed_repeat_password.Text))
                {
                    Toast.MakeText(this, "请重复新密码", ToastLength.Short).Show();
                    return;
                }
                // Plain ordinal string comparison; "abc" and "abc " count as different.
                if (ed_new_password.Text != ed_repeat_password.Text)
                {
                    Toast.MakeText(this, "两次密码不相等", ToastLength.Short).Show();
                    return;
                }
                
                // Both copies of the new password are sent, even though they were just found
                // equal.
                var dict = new Dictionary<string, string>();
                dict.Add("oldPassword", ed_old_password.Text);
                dict.Add("newPassword", ed_new_password.Text);
                dict.Add("newPassword2", ed_repeat_password.Text);

                // The response callback is posted to the UI thread because it shows toasts and may
                // start an activity.
                fxUtil.DoRestfulAsync(_username, _password, API.PASSWORD, dict, Method.POST, (r, h) => RunOnUiThread(() =>
                {
                    var response = r.Content;
                    try
                    {
                        // An empty body is only logged; the user sees no message in that case.
                        if (!string.IsNullOrEmpty(response))
                        {
                            Log.Debug("MD PW", response);
                            JsonObject retObj = fxUtil.ParseResponseStr(response);
                            if (null != retObj)
                            {
                                // Reading a missing "success" or "message" key throws
                                // KeyNotFoundException, which the catch below turns into a toast
                                // and an error log.
                                if (!(bool)retObj["success"])
                                {
                                    Toast.MakeText(this, "更新失败:" + (string)retObj["message"], ToastLength.Short).Show();
                                }
                                else
                                {
                                    Toast.MakeText(this, "更新成功", ToastLength.Short).Show();
                                    var intent = new Intent(this, typeof(Login));
                                    // ReorderToFront brings an existing Login activity forward
                                    // instead of stacking a new one.
                                    intent.AddFlags(ActivityFlags.ReorderToFront);
                                    StartActivity(intent);
                                }
                            }
                        }
                        else
                        {
                        
                            Log.Error("MD PASSWD", "修改数据返回出错");
                        }
                    }
                    catch (KeyNotFoundException ex)
                    {
                        Toast.MakeText(this, "MODIFY:"+ex.Message, ToastLength.Short).Show();
                        Log.Error("MODIFY PASSWORD", ex.Message);
                    }
                }));
            };

            btn_cancel.Click += delegate
            {
                OnBackPressed();
            };
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Writes the credentials under the same keys that OnCreate reads from the intent.
            outState.PutString("username", _username);
            outState.PutString("password", _password);
            base.OnSaveInstanceState(outState);
        }
    }
}
