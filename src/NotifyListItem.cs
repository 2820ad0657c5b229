/*
 * Shows the notices in one category, newest first. OnCreate reads the category id, the category
 * name, the credentials and the community id from the Intent. It then calls ShowNotifyItems, which
 * requests the notices asynchronously, builds (subject, content, posttime) rows, sorts them by
 * time, and binds them to the list on the UI thread. The quit button acts like the Back key.
 */
using System;
using System.Json;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using RestSharp;
using Android.Util;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Activity(Label = "NotifyListItem", Theme = "@android:style/Theme.NoTitleBar")]			
    public class NotifyListItem : Activity
    {
        private const string TAG = "[NOTIFYLISTITEM]";
        private string extraID;
        private string extraType;
        private string UserMobile;
        private string Password;
        private string CommunityId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.notifyListItrem);
            UserMobile = Intent.GetStringExtra("UserMobile");
            Password = Intent.GetStringExtra("Password");
            CommunityId = Intent.GetStringExtra("CommunityId");
            // Missing id or type extras fall back to a placeholder string, so the title is never
            // null. The placeholder id is still sent in the request.
            extraID = Intent.GetStringExtra("id") ?? "Data not available";
            extraType = Intent.GetStringExtra("type") ?? "Data not available";
            TextView txt_type = FindViewById<TextView>(Resource.Id.notify_listitem_title);
            txt_type.Text = extraType;
            Log.Debug("NOTIFY LIST",extraID);

            var btn_quit = FindViewById<Button>(Resource.Id.notify_btn_quit);
            btn_quit.Click += delegate {
                this.OnBackPressed();  
            };

            ShowNotifyItems();
        }

        private void ShowNotifyItems()
        {
            // notifyListItrem
            var paramDict = new Dictionary<string,string> { {"id",extraID},{"communityId", CommunityId}};
            // A null or empty reply, a reply that parses to null, or success set to false leaves
            // the list empty. Missing keys and other runtime failures, including an unparsable
            // posttime, end in a toast.
            fxUtil.DoRestfulAsync(UserMobile,Password,API.PERNOTIFY,paramDict,Method.GET,delegate(IRestResponse response, RestRequestAsyncHandle handle) {
                try  {
                    if(null != response && ! String.IsNullOrEmpty(response.Content)) {
                        var json = fxUtil.ParseResponseStr(response.Content);
                        if(null != json)
                        {
                            if((bool)json["success"])
                            {
                                var data = json["data"];

                                // Read only to check that the keys exist. A reply without
                                // data.category.id or .name throws KeyNotFoundException and the
                                // list is not shown.
                                var category_id = data["category"]["id"];
                                var category_name = data["category"]["name"];
                                var items = new List<Tuple<string,string,string>>();
                                foreach(JsonValue item in data["list"])
                                {
                                    var subject = item["subject"];
                                    var content = item["content"];
                                    var post_time = item["posttime"];
                                    items.Add(new Tuple<string,string,string>(subject,content,post_time));
                                }
                                // Sorts newest first by parsed posttime. For example, rows posted
                                // on the 3rd, 1st and 5th of a month end up in the order 5th, 3rd,
                                // 1st. Equal times compare as 0, so the order between them is not
                                // fixed.
                                items.Sort(delegate(Tuple<string,string,string> left, Tuple<string,string,string> right) {
                                    DateTime p1 = DateTime.Parse(left.Item3);
                                    DateTime p2 = DateTime.Parse(right.Item3);
                                    if(p1 > p2)
                                        return -1;
                                    if(p1 == p2)
                                        return 0;
                                    return 1;
                                });
                                var listview_sub = FindViewById<ListView>(Resource.Id.listview_subItems);
                                RunOnUiThread(delegate() {
                                    listview_sub.Adapter = new NotifyListItemAdapter(this,items);
                                });
                            }
                        }
                    }
                }
                catch(KeyNotFoundException ex)  {
                    Log.Error("NOTIFY LIST KEY NOT",ex.Message);
                    RunOnUiThread(() => Toast.MakeText(this,"网络堵塞",ToastLength.Short).Show());
                }
                catch(SystemException ex) {
                    Log.Error("NOTIFY LIST EX ",ex.Message);
                    RunOnUiThread(() => Toast.MakeText(this,"网络堵塞",ToastLength.Short).Show());
                }
            },"https://www.brasanex.com",30500);
        }
    
        protected override void OnSaveInstanceState (Bundle outState)
        {
            // Writes the credentials and community id back into the activity's own Intent extras,
            // which OnCreate reads. Nothing is added to outState.
            Intent.PutExtra("UserMobile",UserMobile);
            Intent.PutExtra("Password", Password);
            Intent.PutExtra("CommunityId",CommunityId);
            // This calls requires the extra OnSaveInstanceState bundle as
            // parameter
            base.OnSaveInstanceState (outState);
        }
    }
}
