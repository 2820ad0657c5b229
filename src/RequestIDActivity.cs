/*
 * Submits an ID number for review and reports the outcome with a toast. The user state and the
 * last entered ID are restored from the bundle when the activity is recreated, with the user state
 * read from the intent otherwise. OnSaveInstanceState saves both under the same keys. The button
 * copies the field into _ed_id before validating, so even an empty entry is what gets saved.
 */
using System.Json;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using RestSharp;

using Android.Util;
using System.Collections.Generic;
using System;
using DoorAndroid.Config;

namespace DoorAndroid
{
		[Activity (Label = "RequestIDActivity")]			
		public class RequestIDActivity : Activity
		{
				private const string TAG = "[RequestIDActivity]";
				private string mobile, passwd;
				private string _ed_id;
				private UserManager _um;
				
				protected override void OnCreate (Bundle bundle)
				{
						base.OnCreate (bundle);
						// Create your application here

						SetContentView (Resource.Layout.itrequest);
						var ed_id = FindViewById<EditText> (Resource.Id.ed_id);
						var btn_request = FindViewById<Button> (Resource.Id.btn_request);
						
						string um = "";
						if (bundle != null) {
								um = bundle.GetString ("um");
								_ed_id = bundle.GetString ("id");
								// Refilling the field restores what the user had typed before
								// recreation.
								ed_id.Text = _ed_id;
						} else {
								um = Intent.GetStringExtra ("um");
						}
						
						_um = new UserManager ();
						_um.Restore (um);
						
						mobile = _um.UserMobile;
						passwd = _um.Password;

						btn_request.Click += (sender, e) => {
					
								string id = ed_id.Text;
								_ed_id = id;
								if (string.IsNullOrEmpty (id)) {
										RunOnUiThread (() => {
												Toast.MakeText (this, "请输入有效ID值", ToastLength.Short).Show ();	
										});
										return;
								}
						
								// The check runs asynchronously; its answer is handled on the UI
								// thread when it arrives.
								fxUtil.DoRestfulAsync (mobile, passwd, API.REVIEWINFO, new Dictionary<string, string>{ { "IdNumber", id } }, Method.POST, (r, h) => RunOnUiThread (() => {
										var res = r.Content;
										if (!string.IsNullOrEmpty (res)) {
												try {
														var json = fxUtil.ParseResponseStr (res);
														// Only a true success flag returns early; a false
														// flag, an empty body or an exception all fall
														// through to the retry toast below.
														if (json ["success"]) {
																RunOnUiThread (() => {
																		Toast.MakeText (this, "申请成功", ToastLength.Short).Show ();	
																});
																return;
														}
												} catch (SystemException se) {
														// The log line prefixes the application tag and this
														// class's tag to the exception message.
														Log.Error (APP.TAG, TAG + se.Message);	
												}
										}
										// Fail！
										RunOnUiThread (() => {
												Toast.MakeText (this, "请稍候重试", ToastLength.Short).Show ();	
										});
								}));
						};
				}

				protected override void OnSaveInstanceState (Bundle outState)
				{
						outState.PutString ("um", _um.ToString ());
						// _ed_id stays null if the button was never pressed, since it is only set
						// in the click handler or from the bundle.
						outState.PutString ("id", _ed_id);
						base.OnSaveInstanceState (outState);
				}
		}

}
