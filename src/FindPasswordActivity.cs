/*
 * Drives a two-step password recovery screen. One button asks the server to email a verification
 * code. The other submits that code with the email and, if the server accepts it, opens
 * NewModifyPasswordActivity with both values as the Code and email extras. Empty input is refused
 * with a toast before any request is made.
 */
using System;
using System.Collections.Generic;
using System.Json;
using Android.OS;
using Android.Widget;
using Android.Util;
using DoorAndroid.Config;
using Android.App;
using Android.Content;

namespace DoorAndroid
{
	[Activity (Label="FindPasswordActivity"
		, Theme="@android:style/Theme.NoTitleBar")]
	public class FindPasswordActivity : Activity
	{
		const string TAG = "[FindPasswordActivity]";

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.find_passord);

			// email
			EditText ed_email = FindViewById<EditText>(Resource.Id.EditEmail);
			Button btn_send = FindViewById<Button>(Resource.Id.btnSend);
			btn_send.Click += (object sender, EventArgs e) => { 
				var email = ed_email.Text;

				if(string.IsNullOrEmpty(email)) {
					RunOnUiThread (() => { 
						Toast.MakeText(this, "请输入有效邮箱地址", ToastLength.Short).Show();
					});

					return;
				}

				fxUtil.DoRestfulAsync (email, "", API.SENDCODEEMAIL, new Dictionary<string, string> {
					{ "email", email }
				}, RestSharp.Method.POST, (r, h) => RunOnUiThread (() => {
					var result = r.Content;
					if (!string.IsNullOrEmpty(result)) {
						try {
							JsonValue res_json = fxUtil.ParseResponseStr(result);

							string msg = "发送验证码成功，请登录查收";

							// On success the fixed confirmation text is kept; otherwise the
							// server's message replaces it, and a null message shows as an empty
							// toast.
							if((bool)res_json["success"] == false) {
								msg = (string)res_json["message"];
							}

							RunOnUiThread (() => { 
								Toast.MakeText(this, msg ?? "", ToastLength.Short).Show();
							});

						} catch(SystemException ex) {
							// A reply that fails to parse, or whose success field is missing or
							// not boolean, ends here and is only logged, with no toast.
							Log.Error(APP.TAG, TAG + ex.Message);
						}
					} else {
						// An empty body counts as a failed request, and the user is asked to
						// retry.
						RunOnUiThread (() => { 
							Toast.MakeText(this, "请稍候重试", ToastLength.Short).Show();
						});
					}
				}));
			};

			// verify_code
			EditText ed_verify_code = FindViewById<EditText>(Resource.Id.EditTextVerifyCode);
			Button btn_verify = FindViewById<Button>(Resource.Id.btnVerify);
			btn_verify.Click += (object sender, EventArgs e) => { 
				var verifyCode = ed_verify_code.Text;

				if(string.IsNullOrEmpty(verifyCode)) {
					RunOnUiThread (() => { 
						Toast.MakeText(this, "请输入有效验证码", ToastLength.Short).Show();
					});

					return;
				}

				var email = ed_email.Text;

				// The email field is read again at click time rather than carried over from the
				// send step, so editing it between the two steps changes which address is
				// verified.
				fxUtil.DoRestfulAsync (email, "", API.VERIFYEMAIL, new Dictionary<string, string> {
					{ "Code", verifyCode },
					{ "email", ed_email.Text }
				}, RestSharp.Method.POST, (r, h) => RunOnUiThread (() => {
					var result = r.Content;
					if (!string.IsNullOrEmpty(result)) {
						try {
							JsonValue res_json = fxUtil.ParseResponseStr(result);
							if((bool)res_json["success"] == true) {
								var intent = new Intent(this, typeof (NewModifyPasswordActivity));
								// The next screen submits the new password using only these two
								// extras.
								intent.PutExtra("Code", verifyCode);
								intent.PutExtra("email", ed_email.Text);
								StartActivity (intent);

							} else {
								RunOnUiThread (() => { 
									Toast.MakeText(this, (string)res_json["message"] ?? "", ToastLength.Short).Show();
								});
							}
					
						} catch(SystemException ex) {
							Log.Error(APP.TAG, TAG + ex.Message);
						}
					} else {
						RunOnUiThread (() => { 
							Toast.MakeText(this, "请稍候重试", ToastLength.Short).Show();
						});
					}
				}));
			};
		}
	}
}
