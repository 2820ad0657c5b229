/*
 * Registration form that checks the phone number and email with the server and the password
 * locally before allowing sign-up. Phone and email are each posted to their check endpoint when
 * the field's focus changes after an edit. The server reply sets a pass flag and, on the UI
 * thread, records the accepted value in _mobile or _email. The password pair is checked whenever
 * the repeat field's focus changes. The register button needs every check to have passed and every
 * value stored. It then sends them with a device identifier, appends the new mobile:email pair to
 * a stored option on success, and returns to Login.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using DoorAndroid.BL;
using System.Json;
using JsonObject = System.Json.JsonObject;
using RestSharp;
using DoorAndroid.BL.Managers;
using Android.Telephony;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Activity(Label = "注册帐号", Theme = "@android:style/Theme.NoTitleBar")]
    public class Register : Activity
    {
        private const string TAG = "[Register]";
        /// <summary>
        /// Stay false until the first focus event on the phone or email field, so simply focusing
        /// the field does not trigger a server check.
        /// </summary>
        bool inited_mobile;
        bool inited_email;
        /// <summary>
        /// Hold only values the checks accepted, and are filled in asynchronously. The register
        /// button requires them to be non-empty, not merely the pass flags.
        /// </summary>
        string _mobile;
        string _email;
        string _password;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            inited_email = inited_mobile = false;
            _mobile = _email = _password = string.Empty;

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Register);
            var img_check_phone_num = FindViewById<ImageView>(Resource.Id.imgcheckphonenum);
            var img_check_email = FindViewById<ImageView>(Resource.Id.imgcheckemail);
            var img_check_passwd = FindViewById<ImageView>(Resource.Id.imgcheckpasswd);
            var ed_phone_num = FindViewById<EditText>(Resource.Id.edphonenum);
            var ed_email = FindViewById<EditText>(Resource.Id.edemail);
            var ed_password = FindViewById<EditText>(Resource.Id.edpassword);
            var ed_repeat_passwd = FindViewById<EditText>(Resource.Id.edrepeatpawd);

            // Pass flags and focus flags are locals captured by the handlers below, so they live
            // as long as those handlers.
            bool is_phone_passed = false;
            //检查手机是否可用
            bool is_phone_focus_changed = false;
            // FocusChange fires on both gaining and losing focus. For example, tapping the field
            // first (inited_mobile false) skips the check. Typing then resets
            // is_phone_focus_changed through TextChanged, so leaving the field sends one check.
            // Refocusing without typing does not send another.
            ed_phone_num.FocusChange += delegate
            {
                var new_text = ed_phone_num.Text;

                if (!is_phone_focus_changed && inited_mobile)
                {
                    // An empty number marks the field bad at once and clears the pass flag.
                    if (string.IsNullOrEmpty(new_text))
                    {
                        img_check_phone_num.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.cssimgbad));
                        is_phone_passed = false;
                    }

                    var dict = new Dictionary<string, string>();
                    dict.Add("mobile", ed_phone_num.Text);
                    // Runs off the UI thread, so icon and _mobile updates are posted with
                    // RunOnUiThread, while is_phone_passed is set directly in the callback.
                    Action<IRestResponse, RestRequestAsyncHandle> handler = delegate(IRestResponse response, RestRequestAsyncHandle handle)
                    {
                        if (null != response)
                        {
                            try
                            {
                                JsonObject retObj = fxUtil.ParseResponseStr(response.Content);
                                // A missing "success" key is caught as KeyNotFoundException and a
                                // failed cast or parse as SystemException. Both are only logged,
                                // leaving the icon and pass flag as they were.
                                if ((bool) retObj["success"])
                                {
                                    RunOnUiThread(() =>
                                    {
                                        img_check_phone_num.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.cssimggood));
                                        _mobile = ed_phone_num.Text;
                                    });
                                    is_phone_passed = true;
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        img_check_phone_num.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.cssimgbad));
                                    });
                                    is_phone_passed = false;
                                }
                            }
                            catch (KeyNotFoundException ex)
                            {
                                Log.Warn(APP.TAG, TAG + "JSON" + ex.Message);
                            }
                            catch (SystemException ex)
                            {
                                Log.Warn(APP.TAG, TAG + ex.Message);
                            }
                        }
                    };
                    // Anonymous request: the user name and password are empty strings.
                    fxUtil.DoRestfulAsync("", "", API.CHECKMOBILE, dict, Method.POST, handler, "http://www.door-service.example", 30500);
                }
                is_phone_focus_changed = true;
                inited_mobile = true;
            };
            ed_phone_num.TextChanged += delegate
            {
                is_phone_focus_changed = false;
            };

            //检查EMAIL是否可用
            bool is_email_passed = false;
            bool is_email_focus_changed = false;
            // Same focus and edit gating as the phone field; there is no empty-text check, so an
            // empty email is sent to the server as it stands.
            ed_email.FocusChange += delegate
            {
                if (!is_email_focus_changed && inited_email)
                {
                    var dict = new Dictionary<string, string>();
                    dict.Add("email", ed_email.Text);
                    Action<IRestResponse, RestRequestAsyncHandle> handler = delegate(IRestResponse response, RestRequestAsyncHandle handle)
                    {
                        if (null != response)
                        {
                            try
                            {
                                JsonObject retObj = fxUtil.ParseResponseStr(response.Content);
                                if ((bool)retObj["success"])
                                {
                                    RunOnUiThread(() =>
                                    {
                                        img_check_email.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.cssimggood));
                                        // _email is captured from the field when the posted UI
                                        // update runs, not when the request was sent.
                                        _email = ed_email.Text;
                                    });

                                    is_email_passed = true;
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        img_check_email.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.cssimgbad));
                                    });
                                    is_email_passed = false;
                                }
                            }
                            catch (KeyNotFoundException ex)
                            {
                                Log.Warn(APP.TAG, TAG + "JSON" + ex.Message);
                            }
                            catch (SystemException ex)
                            {
                                Log.Warn(APP.TAG, TAG + ex.Message);
                            }
                        }
                    };
                    // Anonymous check request built the same way as the phone check.
                    fxUtil.DoRestfulAsync("", "", API.CHECKEMAIL, dict, Method.POST, handler, "http://www.door-service.example", 30500);
                }
                is_email_focus_changed = true;
                inited_email = true;
            };
            ed_email.TextChanged += delegate
            {
                is_email_focus_changed = false;
            };

            bool is_password_passed = false;
            // Runs on both gaining and losing focus of the repeat field. If either field is empty,
            // the flag is cleared without any message or icon change.
            ed_repeat_passwd.FocusChange += delegate
            {
                var new_text = ed_password.Text;
                var new_text2 = ed_repeat_passwd.Text;
                //判断密码是否可用
                if (string.IsNullOrEmpty(new_text) || string.IsNullOrEmpty(new_text2))
                {
                    is_password_passed = false;
                    return;
                }

                // Only the first field's length is checked, e.g. "abc12" (5 characters) is
                // rejected with a toast but without changing the icon.
                if (new_text.Length < 6)
                {
                    is_password_passed = false;
                    Toast.MakeText(this, "密码长度不能小于6", ToastLength.Short).Show();
                    return;
                }

                if (new_text != new_text2)
                {
                    img_check_passwd.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.cssimgbad));
                    Toast.MakeText(this, "重复输入密码不正确", ToastLength.Short).Show();
                    is_password_passed = false;
                    return;
                }

                // _password is set only when the pair matches and is at least 6 characters long.
                img_check_passwd.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.cssimggood));
                is_password_passed = true;
                _password = ed_repeat_passwd.Text;
            };

            //检查所有信息是否通过，如果是则注册
            var reg = FindViewById<Button>(Resource.Id.btreg);
            reg.Click += delegate
            {
                // Phone and email must both have passed their server checks; otherwise the generic
                // input-error toast is shown.
                if (is_phone_passed && is_email_passed)
                {
                    // Clearing focus from the repeat field can raise its FocusChange, running the
                    // password check before is_password_passed is read.
                    ed_repeat_passwd.ClearFocus();
                    // When this fails after phone and email passed, nothing is shown to the user.
                    if (is_password_passed && !string.IsNullOrEmpty(_mobile) && !string.IsNullOrEmpty(_email) && !string.IsNullOrEmpty(_password))
                    {
                        // 获取设备的UUID
                        string guid = "";
                        try
                        {
                            // The telephony device id is preferred. When it is null, a GUID stored
                            // under USER.UUID is used, created and saved once and reused
                            // afterwards.
                            TelephonyManager m_telephonyManager = (TelephonyManager)GetSystemService(Context.TelephonyService);
                            string deviceId = m_telephonyManager.DeviceId;
                            if (null == deviceId)
                            {
                                Option option = OptionManager.GetOption(USER.UUID);
                                if (null == option)
                                {
                                    option = new Option();
                                    option.KEY = USER.UUID;
                                    option.Content = fxUtil.NewGUID();
                                    OptionManager.SaveOption(option);
                                }
                                guid = option.Content;
                            }
                            else
                            {
                                guid = deviceId;
                            }
                        }
                        catch (SystemException)
                        {
                            Toast.MakeText(this, "UUID error", ToastLength.Short).Show();
                        }

                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("mobile", _mobile);
                        dict.Add("email", _email);
                        dict.Add("password", _password);
                        dict.Add("uuid", guid);

                        // The reply is handled entirely on the UI thread.
                        fxUtil.DoRestfulAsync("", "", API.REG, dict, Method.POST, (r, h) => RunOnUiThread(() =>
                        {
                            var response = r.Content;
                            try
                            {
                                JsonObject retObj = fxUtil.ParseResponseStr(response);
                                if ((bool)retObj["success"])
                                {
                                    Toast.MakeText(this, _mobile + "注册成功", ToastLength.Short).Show();
                                    // USER.OPKVERIFYUSER holds comma-separated mobile:email pairs;
                                    // e.g. "a:b" becomes "a:b,c:d" after a second registration.
                                    Option option = OptionManager.GetOption(USER.OPKVERIFYUSER);
                                    if (null == option)
                                    {
                                        option = new Option();
                                        option.KEY = USER.OPKVERIFYUSER;
                                        option.Content = _mobile + ":" + _email;
                                        OptionManager.SaveOption(option);
                                    }
                                    else
                                    {
                                        option.Content += "," + _mobile + ":" + _email;
                                        OptionManager.SaveOption(option);
                                    }
                                    var intent = new Intent(this, typeof(Login));
                                    intent.AddFlags(ActivityFlags.ReorderToFront);
                                    StartActivity(intent);
                                }
                                else
                                {
                                    // Turns an unsuccessful reply into an exception so it shares
                                    // the catch below with parse and key errors.
                                    throw new RegException("注册返回失败");
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Warn(APP.TAG, TAG + "REG" + ex.Message);
                                Toast.MakeText(this, "注册失败", ToastLength.Short).Show();
                            }
                        }));
                    }
                }
                else
                {
                    Toast.MakeText(this, "输入有误，请检查各项收入是否正确!", ToastLength.Short).Show();
                }
            };
        }
    }
}
