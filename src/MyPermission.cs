/*
 * Fetches the user's permissions grouped by community and shows them in an expandable list.
 * OnCreate restores the user state from the bundle or intent and copies mobile and password into
 * fields, then Load posts the mobile number to the authority endpoint with an explicit host and
 * numeric argument. OnAuthorityResponse turns each entry in "data" into one NewGroupData per
 * community holding a NewData per house, then binds an ExpandableAuthAdapter on the UI thread.
 * GetUserManager returns the restored state.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using RestSharp;
using System.Json;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Content;
using DoorAndroid.Status;
using DoorAndroid.Config;

namespace DoorAndroid
{
	[Activity (Label = "MyPermission", Theme = "@android:style/Theme.NoTitleBar")]
	public class MyPermission : Activity
	{
		private const string TAG = "[MyPermission]";
		private UserManager _um;
		private string UserMobile;
		private string Password;
		private List<NewGroupData> tableItems;
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// Create your application here
			SetContentView (Resource.Layout.permission_list);
			string um = "";
			if (bundle == null) {
				um = Intent.GetStringExtra("um");	
			} else {
				um = bundle.GetString("um");	
			}
				
			_um = new UserManager();
			_um.Restore(um);
			UserMobile = _um.UserMobile;
			Password = _um.Password;
		
			Load ();
		}
		
		void Load ()
		{
			// Each Load starts from an empty list so a response never appends to groups from an
			// earlier one.
			tableItems = new List<NewGroupData> ();

			var param = new Dictionary<string, string> ();
			param.Add ("mobile", UserMobile);
			fxUtil.DoRestfulAsync (UserMobile, Password, API.AUTHORITY, param, Method.POST, OnAuthorityResponse, "https://www.brasanex.com", 30500);
		}

		void OnAuthorityResponse (IRestResponse response, RestRequestAsyncHandle handler)
		{
			// A missing or empty response returns silently and the list is never bound.
			if (response == null || string.IsNullOrEmpty (response.Content))
				return;

			try {
				Android.Util.Log.Debug ("res", response.Content);
				var json = fxUtil.ParseResponseStr (response.Content);
				if (json == null)
					return;

				if (json ["success"]) {
					foreach (JsonValue obj in json ["data"])
					{
						var community = obj["community"];
						var ngd = new NewGroupData ();
						ngd.Title = community["name"];
						ngd.Datas = new List<NewData> ();
						
						// A community without a "house" key still becomes a group, with an empty
						// Datas list.
						if (community.ContainsKey("house")) {
							foreach (JsonValue master in community["house"]) {
								var h_child = new List<Tuple<string, string, string>> ();
								var child = master["child"];
								int h_i = 1;
								bool isChildArray = false;
								if (child != null) {
									// isChildArray is true only for a JSON array; a non-null child
									// of another type is still iterated, with the flag left false.
									isChildArray = child.JsonType.ToString () == "Array";
									foreach (JsonValue c in child) {
										var id = c["id"];
										var childnumber = c["number"];
										// Each tuple holds a fixed label, the child number and the
										// child id; RemoveDQ is applied because ToString on a JSON
										// string value returns it in quoted JSON form.
										h_child.Add (new Tuple<string, string, string> ("子ID：", fxUtil.RemoveDQ (childnumber.ToString ()), fxUtil.RemoveDQ (id.ToString ())));
										h_i++;
									}
								}
								// Ids are read through ToString and stripped, while the name goes
								// through the implicit string conversion, which yields it
								// unquoted.
								var nd = new NewData (fxUtil.RemoveDQ (master ["master_id"].ToString ()), master ["name"], fxUtil.RemoveDQ (master ["id"].ToString ()), isChildArray, h_child);
								ngd.Datas.Add (nd);
							}
						}
						
						tableItems.Add (ngd);
					}
					
					RunOnUiThread (() => {
						var adapter = new ExpandableAuthAdapter(this, tableItems);
						adapter.SetRestApiInfo(UserMobile, Password);
						var listView = FindViewById<ExpandableListView> (Resource.Id.permission_expandableListView);
						// Passing null removes the default group indicator.
						listView.SetGroupIndicator(null);
						listView.SetAdapter (adapter);
						
						// Only the first group is expanded, and only when at least one community
						// was returned.
						if (tableItems.Count > 0)
							listView.ExpandGroup (0);
					});
				} else {
					if (json ["message"] != null) {
						RunOnUiThread (() => {
							Toast.MakeText (this, json ["message"].ToString (), ToastLength.Short).Show ();
						});
					}
					return;
				}
			} catch (SystemException se) {
				Android.Util.Log.Error ("STATUS", se.Message);
			}
		}
		
		protected override void OnSaveInstanceState (Bundle outState)
		{
			outState.PutString("um", _um.ToString());
			base.OnSaveInstanceState (outState);
		}
		
		public UserManager GetUserManager ()
		{
			return _um;
		}
	
	}

}
