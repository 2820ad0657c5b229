/*
 * Shows the notice categories for the user's community and keeps Home's badge count current. On
 * every OnResume it takes the UserManager from Home and calls Load with the community id. Load
 * requests the category list asynchronously, maps each known category name to an icon, and
 * remembers each name's id for click handling. It then adds up the category counts for Home's
 * badge and fills the title and list on the UI thread. Tapping a row opens NotifyListItem for that
 * category, carrying the credentials and community id.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using RestSharp;
using System.Json;
using JsonObject = System.Json.JsonObject;
using System.Collections.Generic;
using System;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Activity (Label = "Notice")]			
    public class Notify : Activity
    {
        private const string TAG = "[NotifyActivity]";
        /// <summary>
        /// Passed by reference to fxUtil.IsLongPress in the row click handler.
        /// </summary>
        private DateTime old_datetime;
        /// <summary>
        /// Hidden once a successful response has been shown. It stays visible when the request
        /// fails or reports no success.
        /// </summary>
        private ProgressBar loadingNotify;
        private UserManager _um;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.notify);
            // Rebuilds the user from the saved "um" string and hands it to Home, with the same
            // rule as Me: a bundle without that key throws.
            if(null != savedInstanceState)
            {
                string str_um = savedInstanceState.GetString("um");
                if(String.IsNullOrEmpty(str_um)) {
                    Log.Error(APP.TAG, TAG + "fail create");
                    throw new ApplicationException("BOOM");
                }
                _um = new UserManager();
                _um.Restore(str_um);
                var home = this.Parent as Home;
                home.UpdateUserManager(_um);
            }
            old_datetime = DateTime.Now;
            loadingNotify = FindViewById<ProgressBar>(Resource.Id.loadNotify);
        }
        /// <summary>
        /// Loads the categories of community cid. An empty id is logged and nothing is requested.
        /// </summary>
        private void Load(string cid)
        {
            Log.Debug(APP.TAG,TAG + "Request" + cid);
            if(string.IsNullOrEmpty(cid)) {
                Log.Warn(APP.TAG,TAG + "community id empty");
                return;
            }
            var paramDict = new Dictionary<string,string> { {"communityId",cid} };
            // The callback parses the JSON reply. Every UI change inside it is wrapped in
            // RunOnUiThread. A missing key raises KeyNotFoundException, and other runtime failures
            // are caught as SystemException; both end in the same toast.
            fxUtil.DoRestfulAsync(_um.UserMobile,_um.Password,API.NOTIFYS,paramDict,Method.GET,delegate(IRestResponse response, RestRequestAsyncHandle handle) {
                try {
                    JsonObject json = null;
                    var items = new List<Tuple<int,string,int>>();
                    // A null response or empty body shows the connection toast. A body that parses
                    // to null, or reports success as false, changes nothing on screen.
                    if(null != response && ! String.IsNullOrEmpty(response.Content))
                    {
                        json = fxUtil.ParseResponseStr(response.Content);
                        if(null != json) 
                        {
                            if((bool)json["success"]){
                                var data = json["data"];
                                var communityname = data["communityname"];
                                var map_id = new Dictionary<string,int>();
                                var txt_title = FindViewById<TextView>(Resource.Id.notify_txt_title);
                                var category = data["category"];
                                var newNotifyCnt = 0;
                                // Each category adds its name-to-id entry to map_id before the
                                // type check. A second category with the same name makes
                                // Dictionary.Add throw ArgumentException, which the
                                // SystemException handler catches.
                                foreach(JsonValue item in category) {
                                    int res = -1;
                                    string type = fxUtil.RemoveDQ(item["name"].ToString());
                                    int id = Int32.Parse(fxUtil.RemoveDQ(item["id"].ToString()));
                                    map_id.Add(type,id);
                                    if("停水通知" == type)
                                    {
                                        res = Resource.Drawable.notify_water;
                                    }
                                    else if("停电通知" == type)
                                    {
                                        res = Resource.Drawable.notify_electric;
                                    }
                                    else if("其它通知" == type)
                                    {
                                        res = Resource.Drawable.notify_other;
                                    }
                                    else
                                    {
                                        // Unknown names skip the rest of the loop body. They get
                                        // no row, and their count is not added to the badge total.
                                        Log.Error(APP.TAG,TAG + "WARN Parse Json in notifys:Error Json Type:"+type);
                                        continue;
                                    }
                                    if(-1 != res)
                                        items.Add(new Tuple<int,string,int>(res,type,item["count"]));
                                    // Only positive counts are summed. For example, known
                                    // categories with counts 2, 0 and 3, plus an unknown one with
                                    // 4, give newNotifyCnt = 5.
                                    var count = Int32.Parse(fxUtil.RemoveDQ(item["count"].ToString()));
                                    if(count > 0)
                                        newNotifyCnt += count;
                                }
                                RunOnUiThread(delegate() {
                                    var home = this.Parent as Home;
                                    home.UpdateNotifyIco(newNotifyCnt);
                                });
                                var listview_notify = FindViewById<ListView>(Resource.Id.notify_listitems);
                                // Row views are expected to carry the category name as Tag. The
                                // name is looked up in map_id to get the id for OpenNotify. A
                                // click is ignored when fxUtil.IsLongPress returns false for the
                                // 500 argument.
                                listview_notify.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) {
                                    View v = e.View;
                                    if(null != v.Tag) {
                                        if(!fxUtil.IsLongPress(ref old_datetime,500))
                                            return;
                                        if(map_id.Count>0)
                                        {
                                            // A Tag that is not a key in map_id throws
                                            // KeyNotFoundException here, inside the click handler
                                            // and outside the request's try block.
                                            var id = map_id[v.Tag.ToString()];
                                            OpenNotify(id,v.Tag.ToString());
                                        }
                                    }
                                };
                                RunOnUiThread(delegate() {
                                    txt_title.Text = (string)communityname;
                                    listview_notify.Adapter = new NotifyMainAdapter(this,items);
                                });
                                if(null != loadingNotify)
                                    RunOnUiThread(delegate() {
                                        loadingNotify.Visibility = ViewStates.Invisible;
                                    });
                            }
                        }
                    }
                    else
                    {
                        RunOnUiThread(delegate() {
                            Toast.MakeText(this,"网络连接失败",ToastLength.Short).Show();
                        });
                    }
                }
                catch(KeyNotFoundException ex) {
                    RunOnUiThread(() => Alert("网络堵塞"));
                    Log.Warn("NOTIFY X kn",ex.Message);
                }
                catch(SystemException ex) {
                    RunOnUiThread(() => Alert("网络堵塞"));
                    Log.Error("NOTIFY X ex",ex.Message);
                }
            },"https://www.brasanex.com",30500);
        }
        /// <summary>
        /// Starts the list screen for one category. The id is sent as a string, which is the form
        /// NotifyListItem reads.
        /// </summary>
        private void OpenNotify(int id, string type)
        {
            var intent = new Intent(this, typeof(NotifyListItem));
            intent.PutExtra("id",id.ToString());
            intent.PutExtra("type",type);
            intent.PutExtra("UserMobile",_um.UserMobile);
            intent.PutExtra("Password",_um.Password);
            intent.PutExtra("CommunityId",_um.CommunityId);
            this.StartActivity(intent);  
        }

        void Alert(string msg)
        {
            Toast.MakeText(this, msg, ToastLength.Short).Show();
        }

        protected override void OnResume()
        {
            // Takes the user from Home before loading, so the community id is always the current
            // one. This reloads on every resume.
            _um = (this.Parent as Home).GetUserManager();
            base.OnResume();
            Load(_um.CommunityId);
        }

        // Back to launcher
        public override bool OnKeyDown (Keycode keyCode, KeyEvent e)
        {
            // Back opens the launcher's home screen and skips base handling.
            if (keyCode==Keycode.Back) { 
                var home = new Intent(Intent.ActionMain);  
                home.AddFlags(ActivityFlags.NewTask);  
                home.AddCategory(Intent.CategoryHome);  
                this.StartActivity(home);
                return false;
            }

            return base.OnKeyDown (keyCode, e);
        }

        protected override void OnSaveInstanceState (Bundle outState)
        {
            // Saves the user as one string under "um" for the restore branch in OnCreate.
            outState.PutString("um",_um.ToString());
            base.OnSaveInstanceState (outState);
        }
    }
}
