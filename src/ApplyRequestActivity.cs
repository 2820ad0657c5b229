/*
 * Lets a signed-in user submit an ID number for review and, when the review call reports success,
 * opens the home screen. OnCreate restores the user state from the saved bundle when the activity
 * is recreated, or from the launching intent's "um" extra otherwise, and OnSaveInstanceState
 * writes it back under the same key. The check button posts the ID to the review endpoint. On
 * success it makes a GET to the index endpoint and hands that raw body, with the user state, to
 * Home. Failures show the server's "message" or a generic retry toast.
 */
using System.Json;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using RestSharp;
using Android.Views;
using System.Collections.Generic;
using DoorAndroid.Config;

namespace DoorAndroid
{
		[Activity (Label = "ApplyRequestActivity", Theme = "@android:style/Theme.NoTitleBar")]			
		public class ApplyRequestActivity : Activity
		{
				private const string TAG = "[ApplyRequestActivity]";
				UserManager _um;
				
				protected override void OnCreate (Bundle bundle)
				{
						base.OnCreate (bundle);
						// Create your application here
						SetContentView (Resource.Layout.newapplyrequest);
						
						string um = "";
						// A non-null bundle means the activity is being recreated, so the state
						// saved in OnSaveInstanceState takes precedence over the original intent
						// extra.
						if (bundle != null) {
								um = bundle.GetString ("um");
						} else {
								um = Intent.GetStringExtra ("um");
						}
						
						_um = new UserManager ();
						_um.Restore (um);
						
						var ed_id = FindViewById<EditText>(Resource.Id.ed_id);
						var btn_select = FindViewById<Button>(Resource.Id.btn_select_address);
						var btn_check = FindViewById<Button>(Resource.Id.btn_check);
						// The select button starts hidden, though its handler is wired and would
						// pass the credentials and serialized state to SelectAddressActivity.
						btn_select.Visibility = ViewStates.Invisible;
						
						btn_select.Click += (object sender, System.EventArgs e) => {
							var intent = new Intent(this,typeof(SelectAddressActivity));
							intent.PutExtra("mobile", _um.UserMobile);
							intent.PutExtra("password", _um.Password);
							intent.PutExtra("um", _um.ToString());
							this.StartActivity(intent);	
						};
						
						btn_check.Click += (sender, e) => {
								var id = ed_id.Text;
								
								// An empty field stops here, before any request is made.
								if (string.IsNullOrEmpty (id)) {
										RunOnUiThread (() => {
											Toast.MakeText(this, "请输入有效ID值", ToastLength.Short).Show();
										});
										return;
								}

								// The check runs asynchronously, its answer handled on the UI thread;
								// the second call below runs only after this one succeeds.
								fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.REVIEWINFO, new Dictionary<string, string>{{"IdNumber", id}}, Method.POST, (r, h) => RunOnUiThread (() => {
									var res = r.Content;
									if (!string.IsNullOrEmpty(res))
									{	try{
										
											var json_check = fxUtil.ParseResponseStr(res);
											// Any exception while parsing or reading the response
											// lands in the catch below and becomes a retry toast.
											if (json_check["success"]) 
											{
												// The index call takes no parameters; its body is
												// forwarded unparsed as "login_index_res" once its
												// "data" is present.
												fxUtil.DoRestfulAsync (_um.UserMobile, _um.Password, API.INDEX, null, Method.GET, (r_auth, h_auth) => RunOnUiThread (() => {
													var res_auth = r_auth.Content;
													if (!string.IsNullOrEmpty (res_auth)) {
														try {
															var json = fxUtil.ParseResponseStr (res_auth);
															// With a null "data" nothing happens and no
															// message is shown.
															if (json ["data"] != null) {
																var intent = new Intent (this, typeof (Home));
																intent.PutExtra ("um", _um.ToString ());
																intent.PutExtra ("login_index_res", res_auth);
																this.StartActivity (intent);
															}
														}
														catch(System.SystemException) { Toast.MakeText(this, "请稍候重试", ToastLength.Short).Show(); }
													}
												}));
											}
											else {
													
												// An unsuccessful answer without a message shows
												// nothing; the null-coalescing keeps the toast text
												// non-null.
												if (json_check["message"] != null)
												{
													RunOnUiThread (() => {
														Toast.MakeText (this, (string)json_check["message"] ?? "", ToastLength.Short).Show();
													});
												}
											}
										}
										catch(System.SystemException) { Toast.MakeText(this, "请稍候重试", ToastLength.Short).Show(); }
									}
								}));
						};
						
				}

				protected override void OnSaveInstanceState (Bundle outState)
				{
						// Storing the serialized state under "um" is what lets OnCreate take the
						// bundle branch on recreation.
						outState.PutString ("um", _um.ToString ());
						base.OnSaveInstanceState (outState);
				}

				protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
				{
						base.OnActivityResult (requestCode, resultCode, data);
				}
				
		}
}
