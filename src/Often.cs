/*
 * Shows the contact list for the user's community, where tapping an entry hands its phone number
 * to fxUtil.Pre2CallPhoneNumber. Home owns the UserManager. OnResume takes it from Home and calls
 * Load only when the community id differs from the one last loaded, so returning to this screen
 * without a change makes no new request. Load shows the progress bar, requests the contacts
 * asynchronously, and binds names and numbers to the list on the UI thread. The saved "um" string
 * rebuilds the user after recreation.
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
    [Activity (Label = "Often")]			
    public class Often : Activity
    {
        private const string TAG = "[OFTEN]";
        /// <summary>
        /// The community id of the last successful load. It starts empty, so the first resume with
        /// a non-empty community id always loads.
        /// </summary>
        private string _lastComId = "";
        private ProgressBar loadingConstract;
        private UserManager _um;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.oftenlist);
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
            loadingConstract = FindViewById<ProgressBar>(Resource.Id.ConstactLoad);
        }

        private void Load(string communityId)
        {
            // A UserManager whose Version is above 1.0 makes Load throw DoorException. Nothing in
            // OnResume catches it.
            if( 1.0f < _um.Version ) {
                throw new DoorException(ERR.VERSION);
            }
            // Checks _um.CommunityId, not the communityId argument. The argument is only used to
            // record _lastComId after success.
            if(string.IsNullOrEmpty(_um.CommunityId)) {
                Log.Error(APP.TAG,TAG + "community id empty");
                return;
            }
            if(null != loadingConstract)
                loadingConstract.Visibility = ViewStates.Visible;
            var paramDict = new Dictionary<string,string> {{"communityId",_um.CommunityId}};
            fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.CONTACT, paramDict, Method.GET,delegate(IRestResponse response, RestRequestAsyncHandle handle) {
                try {
                    if(null != response && ! String.IsNullOrEmpty(response.Content)) {
                        JsonObject json = fxUtil.ParseResponseStr(response.Content);
                        if(null != json)
                        {
                            if((bool)json["success"])
                            {
                                var data = json["data"];
                                var communityname = data["communityName"];
                                Log.Debug(APP.TAG,TAG + "CONTACTS"+communityname.ToString());
                                var items = new List<Tuple<string,string,int>>();
                                // Each contact becomes (name, phone, telephone icon). The name and
                                // tel_phone values are converted from JSON to strings.
                                foreach(JsonValue item in data["information"])
                                {
                                    var name = item["name"];
                                    var phones = item["tel_phone"];
                                    items.Add(new Tuple<string,string,int>(name,phones,Resource.Drawable.telephone));
                                }
                                RunOnUiThread(delegate() {
                                    var txt_communityname = FindViewById<TextView>(Resource.Id.txt_comName);
                                    txt_communityname.Text = communityname;

                                    var lv_often = FindViewById<ListView>(Resource.Id.lv_often);
                                    // The click handler is attached only while the list has no
                                    // adapter, which means only on the first successful load.
                                    // Reloads replace the adapter without adding more handlers.
                                    if(null == lv_often.Adapter)
                                        lv_often.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) {
                                            View v = e.View;
                                            if(null != v.Tag) {
                                                Log.Debug("CLICK ITEM",v.Tag.ToString());
                                                // Rows are expected to carry the phone number as
                                                // Tag. Rows with a null Tag are ignored.
                                                fxUtil.Pre2CallPhoneNumber(this,v.Tag.ToString());

                                            }
                                        };
                                    lv_often.Adapter = new ContactAdapter(this,items);
                                    if(null != loadingConstract)
                                        loadingConstract.Visibility = ViewStates.Invisible;
                                });

                                // Recorded only after a successful reply, so a failed request
                                // makes the next OnResume try again.
                                _lastComId = communityId;
                            }
                        }
                    }
                }
                catch(KeyNotFoundException ex)
                {
                    // A missing JSON key shows the exception message itself as a short toast.
                    // Other runtime failures get a longer toast with a prefix.
                    RunOnUiThread(() => Toast.MakeText(this,ex.Message,ToastLength.Short).Show());
                    Log.Warn("OFTEN KEY NOT FOUND", ex.Message);
                }
                catch(SystemException ex)
                {
                    RunOnUiThread(() => Toast.MakeText(this,"OFTEN:"+ex.Message,ToastLength.Long).Show());
                    Log.Error("OFTEN",ex.Message);
                }
            },"https://www.brasanex.com",30500);
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            _um = (this.Parent as Home).GetUserManager();
            base.OnResume();
            // Skips the request when the community id has not changed since the last successful
            // load.
            if(_um.CommunityId != _lastComId) {
                Load(_um.CommunityId);
            }
        }

        // Back to launcher
        public override bool OnKeyDown (Keycode keyCode, KeyEvent e)
        {
            // Back opens the launcher's home screen. Unlike Me and Notify, this returns true,
            // reporting the key as handled.
            if (keyCode==Keycode.Back) { 
                var home = new Intent(Intent.ActionMain);  
                home.AddFlags(ActivityFlags.NewTask);  
                home.AddCategory(Intent.CategoryHome);  
                this.StartActivity(home);
                return true;
            }

            return base.OnKeyDown (keyCode, e);
        }

        protected override void OnSaveInstanceState (Bundle outState)
        {
            outState.PutString("um",_um.ToString());
            base.OnSaveInstanceState (outState);
        }

    }
}
