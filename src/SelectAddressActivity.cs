/*
 * Lets a signed-in user pick province, city, district/county and residential community, then
 * submits the community for review and opens Home. The UserManager arrives serialized under "um",
 * from the intent extra or saved state. Its mobile and password authenticate every
 * fxUtil.DoRestfulAsync call. The address tree is fetched once on create, and the four selector
 * buttons gain click handlers only after that response is parsed. Each level's dialog writes a
 * _cur_* field and clears all lower levels. Choosing a district starts a separate community
 * request, and the community button later reads its raw reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Json;
using JsonObject = System.Json.JsonObject;

using RestSharp;
using DoorAndroid.Config;
using DoorAndroid.Status;

namespace DoorAndroid
{
    [Activity(Label = "SelectAddressActivity",Theme="@android:style/Theme.NoTitleBar")]
    public class SelectAddressActivity : Activity
    {
        /// <summary>
        /// Prefix joined to this screen's log messages, which are written under APP.TAG.
        /// </summary>
        private static string TAG = "[SelectAddressActivity]";
        /// <summary>
        /// Dialog titles and placeholder button texts; a higher-level choice writes these back onto
        /// the lower buttons to show they are unset again.
        /// </summary>
        private static string PROVICE = "省份";
        private static string CITY = "城市";
        private static string TOWN = "区/县";
        private static string COMMUNITY = "小区";
        String mobile;
        String password;
        /// <summary>
        /// Current selections by name; an empty string or null means not chosen, and each button
        /// handler checks the level above before opening its dialog.
        /// </summary>
        private string _cur_provice;
        private string _cur_city;
        private string _cur_town;
        private string _cur_community;
        /// <summary>
        /// Chosen community id as a string, sent as the form value CommunityId; the follow-up
        /// button refuses to continue while it is empty.
        /// </summary>
        private string _cur_community_id;
        /// <summary>
        /// Raw reply body of the community request for the chosen district; it is cleared on every
        /// district choice and filled when the reply arrives.
        /// </summary>
        private string _community_res;
        /// <summary>
        /// Holds the credentials for every request and is serialized again into saved state and
        /// into the Home intent.
        /// </summary>
        UserManager _um;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.selectaddress);
            string res = "";
            // A non-null bundle means the activity is being recreated, so the user comes from
            // OnSaveInstanceState; otherwise it comes from the launching intent. Both paths
            // restore from the same "um" string and start the address request.
            if (bundle != null) {
                
                res = bundle.GetString("um");
                _um = new UserManager();
                _um.Restore(res);
                SetData(_um.UserMobile, _um.Password);

            } else {

                res = this.Intent.GetStringExtra("um");
				_um = new UserManager();
				_um.Restore(res);

				SetData(_um.UserMobile, _um.Password);
			}
            // Next-step button; its handler needs a community id, so it can proceed only after all
            // four levels are picked.
            Button btn_select_village = FindViewById<Button>(Resource.Id.btn_address_followth);
            btn_select_village.Click += BtnSelectVillageOnClick;
        }

		protected override void OnSaveInstanceState(Bundle outState)
		{
			// Stores the same string form that OnCreate restores, so the user survives recreation
			// of the activity.
			outState.PutString("um", _um.ToString());
			base.OnSaveInstanceState(outState);
		}

        private void SetData(string mobile, string password)
        {
            // The address tree is fetched with GET and no form parameters, and OnAddressResponse
            // handles the reply.
            fxUtil.DoRestfulAsync(mobile, password, API.ADDRESS, null, Method.GET, OnAddressResponse);
        }

        /// <summary>
        /// 地址级联数据返回时
        /// </summary>
        private void OnAddressResponse(IRestResponse response, RestRequestAsyncHandle handle)
        {
            // A missing or empty reply only shows a retry toast; no click handlers are attached,
            // so the address buttons stay inert.
            if (response == null || string.IsNullOrEmpty(response.Content))
            {
                RunOnUiThread(() => {
                    Toast.MakeText(this, "请稍候重试", ToastLength.Short).Show();
                });
                return;
            }

            string jsonStr = response.Content;
            try
            {
                JsonObject json = fxUtil.ParseResponseStr(jsonStr);
                // Provinces, cities and districts are distinguished only by their parentid links
                // within this one flat array.
                JsonValue district = json["data"]["district"];
                // Name-to-id map over all levels; a repeated name keeps the last id seen.
                Dictionary<string, int> dic_district = new Dictionary<string, int>();
                foreach (JsonValue j in district)
                {
                    dic_district[(string)j["name"]] = (int)j["id"];
                }
                List<DistrictNode> list_nodes = new List<DistrictNode>();
                foreach (JsonValue j in district)
                {
                    list_nodes.Add(new DistrictNode((int)j["id"], (string)j["name"], (int)j["parentid"]));
                }
                // Nodes with parent id 0 are provinces. This is a deferred query, run again over
                // list_nodes on every click.
                IEnumerable<DistrictNode> rootNodes = list_nodes.Where((itor) => itor.ParentID == 0);

                Button btn_provice = FindViewById<Button>(Resource.Id.btn_address_provice);
                Button btn_city = FindViewById<Button>(Resource.Id.btn_address_city);
                Button btn_town = FindViewById<Button>(Resource.Id.btn_address_town);
                Button btn_community = FindViewById<Button>(Resource.Id.btn_address_village);

                // Handlers are attached only here, so every button ignores taps until the tree is
                // parsed; the lambdas keep list_nodes and rootNodes alive for the activity's
                // lifetime.
                btn_provice.Click += (s, e) =>
                {
                    List<string> provice_list = rootNodes.Select((node) => node.Name).ToList();
                    ClickProvices(provice_list);
                };
                btn_city.Click += (s, e) =>
                {
                    // A city list needs a chosen province. For example, if the chosen province has
                    // id 1, every node whose parentid is 1 is listed.
                    if (!string.IsNullOrEmpty(_cur_provice))
                    {
                        DistrictNode root = rootNodes.Where((itor) => itor.Name == _cur_provice).FirstOrDefault();
                        List<string> city_list = list_nodes.Where((itor) => root.ID == itor.ParentID).Select((itor) => itor.Name).ToList();
                        ClickCitys(city_list);
                    }
                };
                btn_town.Click += (s, e) =>
                {
                    if (!string.IsNullOrEmpty(_cur_city))
                    {
                        DistrictNode provice = rootNodes.Where((itor) => itor.Name == _cur_provice).FirstOrDefault();
                        // The city is matched by name and by the chosen province's id, so two
                        // cities with the same name under different provinces are kept apart.
                        DistrictNode root = list_nodes.Where((itor) => itor.Name == _cur_city && itor.ParentID == provice.ID).FirstOrDefault();
                        // Town ids are kept alongside the names because ClickTowns sends the
                        // chosen id to fetch that district's communities.
                        List<Tuple<string, int>> town_list = list_nodes.Where((itor) => root.ID == itor.ParentID).Select((itor) => new Tuple<string, int>(itor.Name, itor.ID)).ToList();
                        ClickTowns(town_list);
                    }
                };
                btn_community.Click += (s, e) =>
                {
                    if (!string.IsNullOrEmpty(_cur_town))
                    {
                        int town_id = dic_district[_cur_town];
                        List<Tuple<string, int>> communitys_list = new List<Tuple<string, int>>();
                        // The list comes from the reply saved by ClickTowns and is parsed again on
                        // each tap; while that reply is still pending or came back empty, tapping
                        // does nothing.
                        if (!string.IsNullOrEmpty(_community_res))
                        {
                            JsonObject community_json = fxUtil.ParseResponseStr(_community_res);
                            JsonValue communitys = community_json["data"]["district"];
                            foreach (JsonValue j in communitys)
                            {
                                communitys_list.Add(new Tuple<string, int>((string)j["name"], (int)j["id"]));
                            }
                            ClickCommunitys(communitys_list);
                        }
                    }
                };
            }
            catch (SystemException se)
            {
                // Only the parsing and wiring above are covered here. A failure ends with the same
                // retry toast as an empty reply, and handlers after the failure point are never
                // attached. Exceptions thrown later inside the click handlers are not caught here.
                Log.Error(APP.TAG, TAG + se.Message);
                RunOnUiThread(() => {
                    Toast.MakeText(this, "请稍候重试", ToastLength.Short).Show();
                });
            }
        }

        /// <summary>
        /// This setter and the three below look the button up again on each call rather than
        /// keeping a reference.
        /// </summary>
        private void SetProviceText(string text)
        {
            Button btn_provice = FindViewById<Button>(Resource.Id.btn_address_provice);
            btn_provice.Text = text;
        }

        private void SetCityText(string text)
        {
            Button btn_city = FindViewById<Button>(Resource.Id.btn_address_city);
            btn_city.Text = text;
        }

        private void SetTownText(string text)
        {
            Button btn_town = FindViewById<Button>(Resource.Id.btn_address_town);
            btn_town.Text = text;
        }

        private void SetCommunityText(string text)
        {
            Button btn_community = FindViewById<Button>(Resource.Id.btn_address_village);
            btn_community.Text = text;
        }

        /// <summary>
        /// 点击省份按钮时
        /// </summary>
        /// <param name="provice_list"></param>
        private void ClickProvices(List<string> provice_list)
        {
            // Choosing a province resets city, district and community to their placeholders and
            // empties their fields, so a stale lower choice never pairs with the new province.
            new AlertDialog.Builder(this).SetTitle(PROVICE).SetAdapter(
                new ArrayAdapter<string>(this, Android.Resource.Layout.SelectDialogItem, provice_list),
                (s, e) =>
                {
                    Log.Debug("click", provice_list[e.Which]);
                    _cur_provice = provice_list[e.Which];
                    SetProviceText(_cur_provice);
                    SetCityText(CITY);
                    _cur_city = "";
                    SetTownText(TOWN);
                    _cur_town = "";
                    SetCommunityText(COMMUNITY);
                    _cur_community = "";
                    _cur_community_id = "";
                })
                .Create()
                .Show();
        }

        private void ClickCitys(List<string> city_list)
        {
            // Same reset one level down: district and community are cleared, and the province
            // stays.
            new AlertDialog.Builder(this).SetTitle(CITY).SetAdapter(
                new ArrayAdapter<string>(this, Android.Resource.Layout.SelectDialogItem, city_list),
                (s, e) =>
                {
                    Log.Debug("click", city_list[e.Which]);
                    _cur_city = city_list[e.Which];
                    SetCityText(_cur_city);
                    SetTownText(TOWN);
                    _cur_town = "";
                    SetCommunityText(COMMUNITY);
                    _cur_community = "";
                    _cur_community_id = "";
                })
                .Create()
                .Show();
        }

        private void ClickTowns(List<Tuple<string,int>> town_list)
        {
            // The dialog shows names only; the index e.Which maps back to the tuple that holds the
            // id.
            List<string> str_town_list = town_list.Select((itor) => itor.Item1).ToList();
            new AlertDialog.Builder(this).SetTitle(TOWN).SetAdapter(
                new ArrayAdapter<string>(this, Android.Resource.Layout.SelectDialogItem, str_town_list),
                (s, e) =>
                {
                    Log.Debug("click", town_list[e.Which].Item1);
                    _cur_town = town_list[e.Which].Item1;
                    SetTownText(_cur_town);
                    SetCommunityText(COMMUNITY);
                    _cur_community = "";
                    _cur_community_id = "";
                    // Clearing the stored reply before the request keeps the community button
                    // inert until the new district's list arrives. Without it, the button would
                    // show the previous district's communities.
                    _community_res = "";
                    // Posts the district id as form field id; the reply body is stored on the UI
                    // thread, where the community button reads it.
                    fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.COMMUNITYS, new Dictionary<string,string>{{"id",town_list[e.Which].Item2.ToString()}}, Method.POST, (r, h) => RunOnUiThread(() => {
                        _community_res = r.Content;
                    }));
                })
                .Create()
                .Show();
        }

        private void ClickCommunitys(List<Tuple<string,int>> communitys_list)
        {
            List<string> str_communitys_list = communitys_list.Select((itor) => itor.Item1).ToList();
            new AlertDialog.Builder(this).SetTitle(COMMUNITY).SetAdapter(
                new ArrayAdapter<string>(this, Android.Resource.Layout.SelectDialogItem, str_communitys_list),
                (s, e) =>
                {
                    Log.Debug("click", communitys_list[e.Which].Item1 + ": "+communitys_list[e.Which].Item2.ToString());
                    _cur_community = communitys_list[e.Which].Item1;
                    SetCommunityText(_cur_community);
                    // The id is kept as a string because it is sent directly as a form value.
                    _cur_community_id = communitys_list[e.Which].Item2.ToString();
                })
                .Create()
                .Show();
        }

        private void BtnSelectVillageOnClick(object sender, EventArgs e)
        {
            // Submitting needs a chosen community, and choosing any higher level clears this id
            // again.
            if (string.IsNullOrEmpty(_cur_community_id))
            {
                Toast.MakeText(this, "请选择小区", ToastLength.Short).Show();
                return;
            }

            // Two chained requests: REVIEWINFO with the community id, and on success INDEX to
            // fetch the data handed to Home.
            fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.REVIEWINFO, new Dictionary<string, string> { { "CommunityId", _cur_community_id } }, Method.POST, (r, h) => RunOnUiThread(() =>
            {
                string req_review_res = r.Content;
                if (string.IsNullOrEmpty(req_review_res))
                {
                    Toast.MakeText(this, "请稍候再试", ToastLength.Short).Show();
                    return;
                }
                try
                {
                    JsonObject req_review_json = fxUtil.ParseResponseStr(req_review_res);
                    // A success value that cannot be cast to bool throws and ends in the retry
                    // toast below.
                    if ((bool)req_review_json["success"])
                    {
                        fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.INDEX, null, Method.GET, (r_check, h_check) => RunOnUiThread(() =>
                        {
                            string req_check_res = r_check.Content;
                            if (!string.IsNullOrEmpty(req_check_res))
                            {
                                try
                                {
                                    JsonObject req_check_json = fxUtil.ParseResponseStr(req_check_res);
                                    // Only a reply with a non-null data member opens Home; an
                                    // empty reply leaves the user on this screen without a
                                    // message.
                                    if (req_check_json["data"] != null)
                                    {
                                        Intent i = new Intent(this, typeof(Home));
                                        i.PutExtra("um", _um.ToString());
                                        i.PutExtra("login_index_res", req_check_res);
                                        this.StartActivity(i);
                                    }
                                }
                                catch(SystemException)
                                {
                                    Toast.MakeText(this, "请稍候再试", ToastLength.Short).Show();
                                }
                            }
                        }));
                    }
                    else
                    {
                        RunOnUiThread(() => {
                            // Shows the server's message, or an empty toast when message is null.
                            Toast.MakeText(this, (string)req_review_json["message"] ?? "", ToastLength.Short).Show();
                        });
                    }
                }
                catch(SystemException)
                {
                    Toast.MakeText(this, "请稍候再试", ToastLength.Short).Show();
                }
            }));
        }
    }
}
