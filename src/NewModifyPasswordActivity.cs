/*
 * Final step of password recovery. It takes the code and email passed from FindPasswordActivity,
 * asks for the new password twice and posts Code, Password and email to the server. Success opens
 * Login; failure shows the server's message. Code and email are saved in OnSaveInstanceState and
 * read back in OnCreate, so they survive recreation.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Text;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Util;
using DoorAndroid.Config;

namespace DoorAndroid
{
	[Activity (Label = "NewModifyPasswordActivity"
		, Theme = "@android:style/Theme.NoTitleBar")]
	public class NewModifyPasswordActivity : Activity
	{
		const string TAG = "[NewModifyPasswordActivity]";

		private string _code;
		private string _email;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.reset_password_layout2);

			// Once the activity has been recreated, saved state takes precedence over the intent.
			if (bundle != null) {
				_code = bundle.GetString ("Code");
				_email = bundle.GetString ("email");
			} else {
				_code = Intent.GetStringExtra ("Code");
				_email = Intent.GetStringExtra ("email");
			}

			EditText ed_password1 = FindViewById<EditText> (Resource.Id.EditPassword1);
			EditText ed_password2 = FindViewById<EditText> (Resource.Id.EditPassword2);

			Button btn_send = FindViewById<Button> (Resource.Id.btnSend);
			btn_send.Click += (object sender, EventArgs e) => {
				if (string.IsNullOrEmpty (ed_password1.Text) 
					|| string.IsNullOrEmpty(ed_password2.Text))
				{
					RunOnUiThread (() => {
						Toast.MakeText (this, "请输入有效的新密码", ToastLength.Short).Show ();
					});

					return;
				}

				// The two entries must be equal as strings, compared ordinally.
				if (ed_password1.Text != ed_password2.Text) {
					RunOnUiThread (() => {
						Toast.MakeText (this, "两次输入不相等", ToastLength.Short).Show ();
					});

					return;
				}

				fxUtil.DoRestfulAsync ("", "", API.NEWPASSWORD, new Dictionary<string, string> {
					{ "Code", _code },
					{ "Password", ed_password1.Text },
					{ "email", _email }
				}, RestSharp.Method.POST, (r, h) => RunOnUiThread (() => {
					string result = r.Content;
					try {
						// There is no separate empty-body check here. Any SystemException from
						// parsing or from casting the success field lands in the catch below,
						// which logs it and asks the user to retry.
						JsonValue res_json = fxUtil.ParseResponseStr (result);

						if ((bool)res_json ["success"] == true) {
							// Login is started without finishing this activity.
							base.StartActivity (typeof(Login));
						} else {
							JsonValue msg = res_json ["message"];
							RunOnUiThread (() => {
								Toast.MakeText (this, (string)msg ?? "", ToastLength.Short).Show ();
							});
						}
					} catch (SystemException ex) {
						Log.Error (APP.TAG, TAG + ex.Message);
						Toast.MakeText (this, "请稍候重试", ToastLength.Short).Show ();
					}
				}));
			};
		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			outState.PutString ("Code", _code);
			outState.PutString ("email", _email);
			base.OnSaveInstanceState (outState);
		}
	}
}
