/*
 * Shows a notice that an unbinding link was sent to the user's email. On first creation the text
 * is built from the intent's email extra; on recreation it is restored from saved state, and
 * mobile and password come from that same source.
 */
using System;
using System.Collections.Generic;
using System.Json;
using Android.Widget;
using Android.OS;
using DoorAndroid.Config;
using Android.App;

namespace DoorAndroid
{
	[Activity (Label="FreeUUIDActivity")]
	public class FreeUUIDActivity : Activity
	{
		private string _note = "您在新手机登录咔咔开门，我们已发送解绑链接到您的注册邮箱user***@mail.example请您登录邮箱解绑手机";
		private string _mobile;
		private string _password;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.freeUUIDLayout);

			TextView tv_note = FindViewById<TextView> (Resource.Id.txt_note);

			// A non-null bundle means the activity is being recreated, so the saved note is used
			// instead of building a new one.
			if (bundle != null) {
				_note = bundle.GetString ("note");
				_mobile = bundle.GetString ("mobile");
				_password = bundle.GetString ("password");
			} else {
				string email = Intent.GetStringExtra ("email");
				_mobile = Intent.GetStringExtra ("mobile");
				_password = Intent.GetStringExtra ("password");

				if (!string.IsNullOrEmpty (_note)) {
					_note = "您在新手机登录咔咔开门，我们已发送解绑链接到您的注册邮箱"
					+ email
					+ "请您登录邮箱解绑手机";
				} 
			}

			tv_note.Text = _note;
		}

		private string doRestful(string email)
		{
			var result = fxUtil.DoRestful (_mobile, _password, 
				API.UNLOCKMOBILE, new Dictionary<string, string> {
					{ "email", email }
				}, 
				RestSharp.Method.POST, 30500);

			try {
				JsonValue res_json = fxUtil.ParseResponseStr (result);
				if ((bool)res_json ["success"] == true) {
					return null;
				} else {
					JsonValue msg = res_json ["message"];
					Toast.MakeText (this, (string)msg ?? "", ToastLength.Short).Show ();
				}
			} catch (SystemException) {
			}

			return null;
		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			// The key matches the one read in OnCreate, which keeps the displayed text across
			// recreation.
			outState.PutString ("note", _note);
			base.OnSaveInstanceState (outState);
		}
	}
}
