/*
 * Shows the doors a signed-in user can open, chosen by community and unit, and sends open and
 * paid-activation requests for them. On resume, Load takes the index response from the Intent
 * cache or from the network. GetAreas turns its JSON into Area, Cell and Door arrays, and two
 * spinners pick a community and a unit; each unit choice rebuilds the door buttons. Door taps pass
 * ClickDoorButton's timing checks before OnOpen, and a refused unauthorized door leads to
 * FailOpen. User state lives in _um, shared with the parent Home activity, and a bound notify
 * service receives the chosen community by Messenger.
 */
namespace DoorAndroid {
    using Android.Content;
    using Android.OS;
    using System.Collections.Generic;
    using System.Text;
    using Android.App;
    using System.Json;
    using Android.Runtime;
    using System.Linq;
    using Android.Util;
    using System;
    using Android.Graphics;
    using Android.Views;
    using Android.Widget;
    using Android.Text;
    using DoorAndroid.FxService;
    using DoorAndroid.Config;

    /// <summary>
    /// Runs inside the parent Home activity. Parent is cast to Home to share the UserManager, to
    /// subscribe to Home's quit event and to update its notification icon.
    /// </summary>
    [Activity]
    public class Locker : Activity
    {
        private const string TAG = "[Locker]";
        /// <summary>
        /// Fixed id given to the button built by RenewMainDoor, so that RenewMainTextView can place
        /// a label under it by passing this id.
        /// </summary>
        private const int iMainID = 2000;

        /// <summary>
        /// Static, so it outlives any single instance of this activity. While true, Load fetches
        /// the index from the network. A successful network login sets it to false, so later
        /// resumes reuse the response cached in the Intent extra "login_index_res". Opening an
        /// unauthorized door or paying sets it back to true.
        /// </summary>
        public static bool IsNeedReload = true;

        /// <summary>
        /// Message.What codes shared with the notify service. This one is sent by
        /// area_ItemSelected, and also by SendClearMessage, because a freshly obtained Message has
        /// What 0. IncommingHandler matches both codes on replies.
        /// </summary>
        public const int SET_COMMUNITYID = 0;
        public const int CHANGE_COMMUNITYID = 1;

        #region Private Fields

        /// <summary>
        /// Id source for generated door buttons. LayoutMany and CreateSmallDoors increment it once
        /// per button and nothing resets it, so ids keep growing across rebuilds. Each button
        /// shares a RelativeLayout only with its own label, and the label's Below rule looks the id
        /// up there.
        /// </summary>
        private int iID = 1000;

        private Spinner _spinner_area;
        private Spinner _spinner_cell;
        /// <summary>
        /// Communities parsed from the last index response. The area and cell handlers look up
        /// cells and doors in it by their display text.
        /// </summary>
        private Area[] _areas;
        /// <summary>
        /// Display text of the selected community. cell_ItemSelected does nothing while it is
        /// empty.
        /// </summary>
        private string _current_area;
        private string _content;
        DateTime old_datetime;
        /// <summary>
        /// Time and id of each authorized door opened without a password prompt. ClickDoorButton
        /// drops entries older than APP.LIMITCLICKDOOR seconds, and it asks for the password while
        /// any entries remain.
        /// </summary>
        private List<Tuple<DateTime,int>> _openedIdPerSec = new List<Tuple<DateTime,int>>();
        private DateTime _last_door_opened_time = DateTime.Now;

        /// <summary>
        /// Counts taps rejected by ClickDoorButton's timing check. At 9 a warning toast appears and
        /// the count returns to 0; any accepted tap also clears it.
        /// </summary>
        private int ester_egg;
        /// <summary>
        /// Set once the spinner handlers are attached. Login runs on every resume, and this flag
        /// stops it from attaching them again, which would make each selection fire twice.
        /// </summary>
        private bool _inited;
        /// <summary>
        /// Number of network index retries since the last Load; Login() gives up after three.
        /// </summary>
        private int _retry;
        private ProgressBar loadingBar;
        #endregion
        /// <summary>
        /// Current user state: credentials, community, unit and their spinner indexes. It is taken
        /// from Home on every resume and handed back on pause.
        /// </summary>
        private UserManager _um;

        #region Lifecycle Method
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // With saved state, the UserManager is rebuilt from the "um" string written by
            // OnSaveInstanceState and pushed to Home; a missing string aborts creation with an
            // exception. On a fresh start, the broadcast receiver and the reply Messenger are
            // created and SendClearMessage is attached to Home's quit event.
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.doors);

            if (savedInstanceState != null)
            {
                string data = savedInstanceState.GetString("um");
                if (string.IsNullOrEmpty(data))
                {
                    Log.Error(APP.TAG, TAG + "fail create");
                    throw new ApplicationException("BOOM");
                }

                this._um = new UserManager();
                this._um.Restore(data);
                (Parent as Home).UpdateUserManager(this._um);
            }
            else
            {
                notifyReceiver = new NotifyReceiver();
                messenger_reciever = new Messenger(new IncommingHandler(this));

                (Parent as Home).eventQuit += SendClearMessage;
            }

            loadingBar = FindViewById<ProgressBar>(Resource.Id.progressBarM);
            // old_datetime is passed by ref to fxUtil.IsLongPress in ClickDoorButton, so the first
            // tap is checked against the time the screen was created.
            old_datetime = DateTime.Now;
        }

        /// <summary>
        /// Runs when Home raises its quit event. It sends the service a message whose credentials,
        /// community and serialized user are all empty strings. Nothing is sent while the service
        /// is not connected, because mUmMessenger is null then.
        /// </summary>
        public void SendClearMessage(object sender, EventArgs e)
        {
            if (mUmMessenger != null)
            {
                Message msg = Message.Obtain();
                Bundle data = new Bundle();
                data.PutString("UserMobile", "");
                data.PutString("Password", "");
                data.PutString("CommunityId", "");
                data.PutString("um", "");
                msg.Data = data;
                mUmMessenger.Send(msg);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            Log.Debug(APP.TAG, TAG + "onresume");
            // Taken again on every resume because Home holds the copy that OnPause stored. Load
            // then rebuilds the spinners from it.
            _um = (Parent as Home).GetUserManager();
            Load();
        }

        /// <summary>
        /// Builds the spinners from an index response already in hand, with no network call and no
        /// retry. When this is called on the UI thread, as from OnResume through Load,
        /// RunOnUiThread runs each action at once. The spinner fields are therefore found before
        /// the adapter is set. A response without a true "success" leaves the screen unchanged.
        /// </summary>
        void Login(string data)
        {
            try
            {
                Log.Debug(APP.TAG, TAG + "Login return:" + data);
                var dicJson = fxUtil.ParseResponseStr(data);
                // The cast assumes "success" holds a JSON boolean. Any other value throws
                // InvalidCastException, which the SystemException handler below catches.
                if (dicJson.ContainsKey("success") && (bool)dicJson["success"])
                {
                    Action action = () =>
                    {
                        _spinner_area = FindViewById<Spinner>(Resource.Id.spinner_area);
                        _spinner_cell = FindViewById<Spinner>(Resource.Id.spinner_cell);
                        if (!_inited)
                        {
                            _spinner_area.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(area_ItemSelected);
                            _spinner_cell.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(cell_ItemSelected);
                            _inited = true;
                        }

                    };
                    RunOnUiThread(action);

                    // LoadJsonData parses the same text again into _areas. When the JSON does not
                    // fit, it shows a toast and returns null.
                    var area_adapter = LoadJsonData(data);
                    RunOnUiThread(() =>
                    {
                        loadingBar.ClearAnimation();
                        loadingBar.Visibility = ViewStates.Gone;
                        _spinner_area.Adapter = area_adapter;
                        Log.Debug(APP.TAG, TAG + "comm.. index:" + _um.CommunityIndex);
                        // Selecting the saved community index leads to area_ItemSelected, which
                        // fills the unit spinner and, through it, the door buttons.
                        _spinner_area.SetSelection(_um.CommunityIndex);
                    });
                }
            }
            catch (SystemException e)
            {
                Log.Error(APP.TAG, TAG + "LOGIN:" + e.Message);
                if (loadingBar.Visibility == ViewStates.Visible)
                {
                    loadingBar.ClearAnimation();
                    loadingBar.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Fetches the index from API.INDEX with the stored credentials and builds the spinners in
        /// the callback. UI work is posted with RunOnUiThread because the callback can run off the
        /// UI thread. The handler setup is posted first, so the spinner fields are set before the
        /// adapter action uses them. On success the raw response is cached in the Intent and
        /// IsNeedReload is cleared, so later resumes skip the network.
        /// </summary>
        void Login()
        {
            fxUtil.DoRestfulAsync(
                _um.UserMobile, _um.Password, API.INDEX,
                null, RestSharp.Method.GET,
                (response, handle2) =>
                {
                    try
                    {
                        if (response != null && !string.IsNullOrEmpty(response.Content))
                        {
                            var str = response.Content;
                            Log.Debug(APP.TAG, TAG + "Login return:" + str);
                            var dicJson = fxUtil.ParseResponseStr(str);
                            if (dicJson.ContainsKey("success") && (bool)dicJson["success"])
                            {
                                Action action = () =>
                                {
                                    _spinner_area = FindViewById<Spinner>(Resource.Id.spinner_area);
                                    _spinner_cell = FindViewById<Spinner>(Resource.Id.spinner_cell);
                                    if (!_inited)
                                    {
                                        _spinner_area.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(area_ItemSelected);
                                        _spinner_cell.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(cell_ItemSelected);
                                        _inited = true;
                                    }

                                };
                                RunOnUiThread(action);

                                var area_adapter = LoadJsonData(str);
                                RunOnUiThread(() =>
                                {
                                    Intent.PutExtra("login_index_res", str);
                                    IsNeedReload = false;
                                    loadingBar.ClearAnimation();
                                    loadingBar.Visibility = ViewStates.Gone;
                                    _spinner_area.Adapter = area_adapter;
                                    Log.Debug(APP.TAG, TAG + "comm.. index:" + _um.CommunityIndex);
                                    _spinner_area.SetSelection(_um.CommunityIndex);
                                });
                                return;
                            }
                        }
                        // Reached for a null or empty response and for one whose "success" is not
                        // true. Both cases go through the retry path below.
                        throw new DoorException(ERR.INDEX);
                    }
                    catch (DoorException e)
                    {
                        // _retry counts retries made so far. Load resets it to 0, so the request
                        // runs at most four times (the first try plus three retries) before a
                        // toast explains the failure.
                        if (_retry >= 3)
                        {
                            if (loadingBar.Visibility == ViewStates.Visible)
                            {
                                loadingBar.ClearAnimation();
                                loadingBar.Visibility = ViewStates.Gone;
                            }

                            // Only version, index and auth codes show a toast. Any other
                            // DoorException code ends here with only the progress bar hidden.
                            switch ((ERR)e.ErrorCode)
                            {
                                case ERR.VERSION:
                                case ERR.INDEX:
                                    RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(this, "网络连接失败，请检查网络是否连接", ToastLength.Short).Show();
                                    });
                                    break;
                                case ERR.AUTH:
                                    RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(this, "认证失败，请输入正确的用户名和密码", ToastLength.Short).Show();
                                    });
                                    break;
                            }
                            return;
                        }

                        // Each retry starts a new asynchronous request and this callback then
                        // returns, so retries do not nest on the stack.
                        _retry++;
                        Login();
                        Log.Debug(APP.TAG, TAG + "Index Retry:" + _retry.ToString());
                        Log.Warn(APP.TAG, TAG + "LOGIN DOOR:" + e.ErrorCode.ToString("X"));
                    }
                    catch (SystemException e)
                    {
                        // Other failures, such as a bad cast or a JSON error, are not retried. The
                        // bar is hidden and nothing else is shown.
                        Log.Error(APP.TAG, TAG + "LOGIN:" + e.Message);
                        if (loadingBar.Visibility == ViewStates.Visible)
                        {
                            loadingBar.ClearAnimation();
                            loadingBar.Visibility = ViewStates.Gone;
                        }
                    }
                }, @"https://www.doorlock.example", 60500);
        }

        /// <summary>
        /// Chooses between the cached response and a fresh request. With IsNeedReload false and a
        /// non-empty "login_index_res" extra, Login(string) rebuilds from the cache; otherwise
        /// Login() goes to the network. The retry counter is reset first so that each Load gets its
        /// own three retries.
        /// </summary>
        void Load()
        {
            _retry = 0;
            string login_res = IsNeedReload ? null : Intent.GetStringExtra("login_index_res");
            if (string.IsNullOrEmpty(login_res))
            {
                Login();
            }
            else
            {
                Login(login_res);
            }
        }

        /// <summary>
        /// Turns an index response into the community spinner's adapter and stores the parsed areas
        /// in _areas along the way. fxUtil.GetAreas supplies the display strings from _areas. Any
        /// exception, including a missing JSON key, is logged, a network-failure toast is posted
        /// and null is returned.
        /// </summary>
        ArrayAdapter<string> LoadJsonData(string data)
        {
            try
            {
                _content = data;
                var data_json = JsonValue.Parse(data);
                if (data_json != null)
                {
                    _areas = GetAreas(data_json);
                }

                var adapterData = fxUtil.GetAreas(_areas);
                var area_adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, adapterData);
                area_adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                return area_adapter;
            }
            catch (KeyNotFoundException e)
            {
                Log.Warn(APP.TAG, TAG + "JSONG format error，KEY not found:" + e.Message);
            }
            catch (Exception e)
            {
                Log.Warn(APP.TAG, TAG + "Load data error:" + e.Message);
            }
            RunOnUiThread(() =>
            {
                Toast.MakeText(this, "网络连接失败，请检查网络是否连接", ToastLength.Short).Show();
            });
            return null;
        }

        /// <summary>
        /// Converts the response's "data" member into areas. When "data" is an array, each
        /// element's "community" becomes one area, with one cell per "unit" entry. When it is a
        /// single object, one area with one cell is built from its "community" and "damen". Missing
        /// keys throw KeyNotFoundException, which LoadJsonData catches.
        /// </summary>
        static Area[] GetAreas(JsonValue json)
        {
            JsonValue data = json["data"];
            Area[] areaArray;

            // JsonType is compared by its enum name, so this is true exactly for JsonType.Array.
            if (data.JsonType.ToString() == "Array")
            {
                areaArray = new Area[data.Count];
                for (int i = 0; i < data.Count; i++)
                {
                    JsonValue area = data[i]["community"];
                    // "damen" is required for every community, while "unit" is optional. A
                    // community without "unit" gets zero cells and therefore no doors.
                    int int_door_Length = area["damen"].Count;
                    int int_unit_Length = 0;

                    if (area.ContainsKey("unit"))
                    {
                        int_unit_Length = area["unit"].Count;
                    }

                    Area area_new = new Area((int)area["id"], (string)area["name"], int_unit_Length);
                    for (int idx_unit = 0; idx_unit < int_unit_Length; idx_unit++)
                    {
                        JsonValue unit = area["unit"][idx_unit];
                        // Every cell holds the community-wide damen doors followed by its own
                        // devices, so its size is their sum. For example, 2 damen and a unit with
                        // 3 devices give a 5-door cell: damen at indexes 0 and 1, devices at 2 to
                        // 4. JsonValue.ToString writes JSON text, so string values arrive wrapped
                        // in double quotes, and the quotes are stripped before parsing.
                        Cell cell_new = new Cell(fxUtil.RemoveDQ(unit["name"].ToString()), int_door_Length + unit["devices"].Count);

                        // idx_door_n is the next free slot in the cell. It carries on from the
                        // damen loop into the device loop.
                        int idx_door_n = 0;
                        for (int idx_door = 0; idx_door < int_door_Length; idx_door++)
                        {
                            JsonValue door = area["damen"][idx_door];
                            // id must read as an integer and auth as true or false once quotes are
                            // removed. Otherwise int.Parse or Convert.ToBoolean throws and the
                            // whole response is rejected.
                            Door door_new = new Door(fxUtil.RemoveDQ(door["name"].ToString()), int.Parse(fxUtil.RemoveDQ(door["id"].ToString())), Convert.ToBoolean(fxUtil.RemoveDQ(door["auth"].ToString())));
                            cell_new.Doors[idx_door_n] = door_new;
                            idx_door_n++;
                        }

                        for (int idx_device = 0; idx_device < unit["devices"].Count; idx_device++)
                        {
                            JsonValue device = unit["devices"][idx_device];
                            Door door_new = new Door(device["name"].ToString().Replace(@"""", ""), int.Parse(device["id"].ToString().Replace(@"""", "")), Convert.ToBoolean(device["auth"].ToString().Replace(@"""", "")));
                            cell_new.Doors[idx_door_n] = door_new;
                            idx_door_n++;
                        }

                        area_new.Cells[idx_unit] = cell_new;
                    }

                    areaArray[i] = area_new;
                }
            }
            else
            {
                // Single-community form: the area gets one cell, named with a single space, that
                // holds only the damen doors.
                areaArray = new Area[1];
                areaArray[0] = new Area((int)data["community"]["id"], (string)data["community"]["name"], 1);

                Cell cell = new Cell(" ", data["damen"].Count);
                for (int idx_door = 0; idx_door < data["damen"].Count; idx_door++)
                {
                    JsonValue door = data["damen"][idx_door];
                    Door door_new = new Door(fxUtil.RemoveDQ(door["name"].ToString()), int.Parse(fxUtil.RemoveDQ(door["id"].ToString())), Convert.ToBoolean(fxUtil.RemoveDQ(door["auth"].ToString())));
                    cell.Doors[idx_door] = door_new;
                }
                areaArray[0].Cells[0] = cell;
            }

            return areaArray;
        }

        /// <summary>
        /// Handles a community choice. It remembers the display text, fills the unit spinner, and
        /// records the community in _um and with the notify service. The area is matched by display
        /// text, so two communities with the same name resolve to the first one.
        /// </summary>
        void area_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            _current_area = spinner.GetItemAtPosition(e.Position).ToString();

            // A null list from fxUtil.GetCells throws out of the event handler instead of leaving
            // the unit spinner empty.
            List<string> adapterData = fxUtil.GetCells(_areas, _current_area);
            if (adapterData == null)
            {
                throw new ApplicationException("CELL data Get error");
            }

            if (_spinner_cell != null)
            {
                var cell_adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, adapterData);
                cell_adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                // Setting a new adapter makes the unit spinner report a selection, and that
                // selection runs cell_ItemSelected, which draws the doors.
                _spinner_cell.Adapter = cell_adapter;

                // The saved unit index is restored only when it falls inside the new list;
                // otherwise the spinner keeps its first item.
                if (_spinner_cell.Count > _um.UnitIndex)
                {
                    _spinner_cell.SetSelection(_um.UnitIndex);
                }
            }

            if (_areas != null)
            {
                var area = _areas.Where(itor => itor.Content == _current_area).FirstOrDefault();
                _um.SetCommunity(area.ID.ToString(), area.Content);
                _um.SetCommunityIndex(e.Position);

                // ReplyTo lets the service answer to IncommingHandler. The message carries the
                // credentials, the new community id and the full serialized user state. It is not
                // sent while the service is unbound.
                Message msg = Message.Obtain();
                msg.What = SET_COMMUNITYID;
                msg.ReplyTo = messenger_reciever;
                Bundle data = new Bundle();
                data.PutString("UserMobile", _um.UserMobile);
                data.PutString("Password", _um.Password);
                data.PutString("CommunityId", _um.CommunityId);
                data.PutString("um", _um.ToString());
                msg.Data = data;
                if (mUmMessenger != null)
                {
                    mUmMessenger.Send(msg);
                }
            }
        }

        /// <summary>
        /// Empties only the table container. The linear container used for one to three doors is
        /// cleared by CreateDoors.
        /// </summary>
        void ClearDoors()
        {
            var twoD = FindViewById<TableLayout>(Resource.Id.tl_twoDoors);
            twoD.RemoveAllViews();
        }

        /// <summary>
        /// Builds a horizontally centered label with 30-pixel margins, placed below the view whose
        /// id is main_id and drawn in the door text color.
        /// </summary>
        TextView RenewMainTextView(string content, int main_id)
        {
            var txtView = new TextView(this) { Text = content };
            var rl_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            rl_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
            rl_LayoutParams.AddRule(LayoutRules.Below, main_id);
            rl_LayoutParams.SetMargins(30, 30, 30, 30);
            txtView.LayoutParameters = rl_LayoutParams;
            txtView.SetTextColor(Resources.GetColor(Resource.Color.door_text));

            return txtView;
        }

        /// <summary>
        /// Builds a centered button with the fixed id iMainID; its background shows whether the
        /// door is authorized. Tapping an authorized door shows the pressed image and disables the
        /// button for APP.DOORDELAY milliseconds. After that it is enabled again with the
        /// kuso_btn_left_normal image. Every tap, authorized or not, goes to ClickDoorButton.
        /// </summary>
        Button RenewMainDoor(string content, int id, bool auth, RelativeLayout layout_maindoor,
            int normal_rsid, int disable_rsid, int press_rsid)
        {
            Button btn_main = new Button(this) { Text = "", Id = iMainID };

            var rl_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            rl_LayoutParams.AddRule(LayoutRules.CenterInParent);
            btn_main.LayoutParameters = rl_LayoutParams;

            var drawable = auth ? Resources.GetDrawable(normal_rsid) : Resources.GetDrawable(disable_rsid);
            btn_main.SetBackgroundDrawable(drawable);

            btn_main.Click += (sender, e) =>
            {
                if (auth)
                {
                    btn_main.SetBackgroundDrawable(Resources.GetDrawable(press_rsid));
                    btn_main.Enabled = false;
                }
                Log.Debug(APP.TAG,TAG + "BUTTON:" + id);

                ClickDoorButton(id, content, auth);

                if (auth)
                {
                    new Handler().PostDelayed(() =>
                    {
                        btn_main.Enabled = true;
                        btn_main.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_left_normal));
                    }, APP.DOORDELAY);
                }
            };

            return btn_main;
        }

        /// <summary>
        /// Builds one door cell: a button drawn according to door.Enable, the door name below it,
        /// and a wrapping RelativeLayout, with the tap handler attached to the button. The button
        /// takes the current iID without incrementing it. That is enough because the label's Below
        /// rule is resolved only within this wrapper.
        /// </summary>
        RelativeLayout CreateGroup(Door door, int normal_rsid, int disable_rsid, int press_rsid)
        {
            var doorBtn = new Button(this) { Text = "", Id = iID };
            if (door.Enable)
            {
                doorBtn.SetBackgroundDrawable(Resources.GetDrawable(normal_rsid));
            }
            else
            {
                doorBtn.SetBackgroundDrawable(Resources.GetDrawable(disable_rsid));
            }

            var rl_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            rl_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
            doorBtn.LayoutParameters = rl_LayoutParams;

            var txtView = new TextView(this) { Text = door.Content };
            txtView.SetTextColor(Color.ParseColor("#777777"));
            var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
            txt_RelativeLayoutParams.AddRule(LayoutRules.Below, doorBtn.Id);
            txtView.LayoutParameters = txt_RelativeLayoutParams;
            txtView.SetMaxWidth(100);

            var relayLayout = new RelativeLayout(this);
            relayLayout.AddView(doorBtn);
            relayLayout.AddView(txtView);
            relayLayout.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
            relayLayout.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);

            CreateButtenEvent(doorBtn, door, normal_rsid, press_rsid);

            return relayLayout;
        }

        /// <summary>
        /// Builds an empty placeholder cell with weight 1 and no tap handler, used to keep rows of
        /// three aligned.
        /// </summary>
        RelativeLayout CreateBlockGroup()
        {
            var doorBtn = new Button(this) { Text = "", Id = iID };
            doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_long_none));

            var rl_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            rl_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
            doorBtn.LayoutParameters = rl_LayoutParams;

            var txtView = new TextView(this) { Text = "" };
            txtView.SetTextColor(Color.ParseColor("#777777"));
            var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
            txt_RelativeLayoutParams.AddRule(LayoutRules.Below, doorBtn.Id);
            txtView.LayoutParameters = txt_RelativeLayoutParams;
            txtView.SetMaxWidth(100);

            var relayLayout = new RelativeLayout(this);
            relayLayout.AddView(doorBtn);
            relayLayout.AddView(txtView);
            relayLayout.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
            relayLayout.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent, 1.0f);

            return relayLayout;
        }

        /// <summary>
        /// Works like CreateGroup but uses the left-style images and the fixed button id 9000.
        /// LayoutMany uses it for the first door, centered on its own row.
        /// </summary>
        RelativeLayout MyGroup(Door door)
        {
            var doorBtn = new Button(this) { Text = "", Id = 9000 };
            if (door.Enable)
            {
                doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_left_normal));
            }
            else
            {
                doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_left_disable));
            }

            var rl_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            rl_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
            doorBtn.LayoutParameters = rl_LayoutParams;

            var txtView = new TextView(this) { Text = door.Content };
            txtView.SetTextColor(Color.ParseColor("#777777"));
            var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
            txt_RelativeLayoutParams.AddRule(LayoutRules.Below, doorBtn.Id);
            txtView.LayoutParameters = txt_RelativeLayoutParams;
            txtView.SetMaxWidth(100);

            var relayLayout = new RelativeLayout(this);
            relayLayout.AddView(doorBtn);
            relayLayout.AddView(txtView);
            relayLayout.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
            relayLayout.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent, 1.0f);

            CreateButtenEvent(doorBtn, door, Resource.Drawable.kuso_btn_left_normal, Resource.Drawable.kuso_btn_left_press);

            return relayLayout;
        }

        /// <summary>
        /// 大于等于4个Door
        /// 
        /// 横向排列
        /// 
        /// </summary>
        void LayoutMany(IList<Door> doors, TableLayout layout)
        {
            // The first row centers doors[0] between two blank cells, in a row whose weights sum
            // to 3. The remaining doors follow in rows of three, and the last row is padded with
            // blank cells. For example, 6 doors give a centered first row, then a full row of 3,
            // then 2 doors plus 1 blank. At least one door is needed; CreateDoors calls this only
            // with four or more.
            TableRow tr_layout = null;
            var relayLayout = MyGroup(doors[0]);

            tr_layout = new TableRow(this);
            tr_layout.LayoutParameters = new TableLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            tr_layout.WeightSum = 3.0f;

            var relayLayouttest = CreateBlockGroup();
            tr_layout.AddView(relayLayouttest);

            tr_layout.AddView(relayLayout);

            var relayLayout2 = CreateBlockGroup();
            tr_layout.AddView(relayLayout2);

            layout.AddView(tr_layout);

            var remain_door = new Door[doors.Count - 1];
            for (int i = 0; i < remain_door.Length; i++)
            {
                remain_door[i] = doors[i + 1];
            }

            for (int i = 0; i < remain_door.Length; i++)
            {
                var door = remain_door[i];

                var doorBtn = new Button(this) { Text = "", Id = iID };
                if (door.Enable)
                {
                    doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_right_normal));
                }
                else
                {
                    doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_right_disable));
                }
                RelativeLayout.LayoutParams layoutBtn_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                layoutBtn_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
                doorBtn.LayoutParameters = layoutBtn_LayoutParams;

                var txtView = new TextView(this) { Text = door.Content };
                txtView.SetTextColor(Color.ParseColor("#777777"));
                var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
                txt_RelativeLayoutParams.AddRule(LayoutRules.Below, doorBtn.Id);
                txtView.LayoutParameters = txt_RelativeLayoutParams;
                txtView.SetMaxWidth(100);

                var relayLayout_n = new RelativeLayout(this);
                relayLayout_n.AddView(doorBtn);
                relayLayout_n.AddView(txtView);
                relayLayout_n.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
                relayLayout_n.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent, 1.0f);

                // Every third remaining door (i = 0, 3, 6, ...) starts a new row, and tr_layout
                // stays the open row for the next two.
                if (i % 3 == 0)
                {
                    tr_layout = new TableRow(this);
                    tr_layout.LayoutParameters = new TableLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    tr_layout.WeightSum = 3.0f;
                    tr_layout.AddView(relayLayout_n);
                    layout.AddView(tr_layout);
                }
                else
                {
                    tr_layout.AddView(relayLayout_n);
                }

                CreateButtenEvent(doorBtn, door, Resource.Drawable.kuso_btn_right_normal, Resource.Drawable.kuso_btn_right_press);

                iID++;
            }

            // Pads the last row. With 5 remaining doors, 5 % 3 = 2, so 3 - 2 = 1 blank cell is
            // added; with 6 no padding is needed.
            if (remain_door.Length % 3 != 0)
            {
                for (int i = 0; i < 3 - remain_door.Length % 3; i++)
                {
                    var doorBtn = new Button(this) { Text = "", Id = iID };
                    doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_long_none));
                    RelativeLayout.LayoutParams layoutBtn_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    layoutBtn_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
                    doorBtn.LayoutParameters = layoutBtn_LayoutParams;

                    var txtView = new TextView(this) { Text = "" };
                    txtView.SetTextColor(Color.ParseColor("#777777"));
                    var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
                    txt_RelativeLayoutParams.AddRule(LayoutRules.Below, doorBtn.Id);
                    txtView.LayoutParameters = txt_RelativeLayoutParams;
                    txtView.SetMaxWidth(100);

                    var relayLayout_n = new RelativeLayout(this);
                    relayLayout_n.AddView(doorBtn);
                    relayLayout_n.AddView(txtView);
                    relayLayout_n.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
                    relayLayout_n.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent, 1.0f);

                    tr_layout.AddView(relayLayout_n);

                    iID++;
                }
            }
        }

        /// <summary>
        /// 3个Door
        /// 
        /// 添加纵向布局
        /// </summary>
        void LayoutThree(Door doorA, Door doorB, Door doorC, LinearLayout layout)
        {
            // doorA goes first, on its own line, with match-parent layout params. doorB and doorC
            // follow side by side in a horizontal LinearLayout with 18-pixel margins.
            var relayLayout = CreateGroup(doorA, Resource.Drawable.kuso_btn_normal, Resource.Drawable.kuso_btn_disable, Resource.Drawable.kuso_btn_press);
            var layoutBtn_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
            layoutBtn_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
            relayLayout.LayoutParameters = layoutBtn_LayoutParams;

            var relayLayout2 = CreateGroup(doorB, Resource.Drawable.kuso_btn_middle_normal, Resource.Drawable.kuso_btn_middle_disable, Resource.Drawable.kuso_btn_middle_press);
            var layoutBtn_LayoutParams2 = new LinearLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            layoutBtn_LayoutParams2.SetMargins(18, 18, 18, 18);
            relayLayout2.LayoutParameters = layoutBtn_LayoutParams2;

            var relayLayout3 = CreateGroup(doorC, Resource.Drawable.kuso_btn_middle_normal, Resource.Drawable.kuso_btn_middle_disable, Resource.Drawable.kuso_btn_middle_press);
            var layoutBtn_LayoutParams3 = new LinearLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            layoutBtn_LayoutParams3.SetMargins(18, 18, 18, 18);
            relayLayout3.LayoutParameters = layoutBtn_LayoutParams3;

            var linearLayout = new LinearLayout(this);
            linearLayout.LayoutParameters = new LinearLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            linearLayout.Orientation = Orientation.Horizontal;
            linearLayout.AddView(relayLayout2);
            linearLayout.AddView(relayLayout3);

            layout.AddView(relayLayout);
            layout.AddView(linearLayout);
        }

        /// <summary>
        /// 2个Door
        /// </summary>
        void LayoutTwo(Door doorA, Door doorB, LinearLayout layout)
        {
            // Both doors use the same large images and are added one after the other to the linear
            // container, so their arrangement follows that container's orientation.
            var relayLayout = CreateGroup(doorA, Resource.Drawable.kuso_btn_normal, Resource.Drawable.kuso_btn_disable, Resource.Drawable.kuso_btn_press);
            var relayLayout2 = CreateGroup(doorB,
                Resource.Drawable.kuso_btn_normal, Resource.Drawable.kuso_btn_disable, Resource.Drawable.kuso_btn_press);

            layout.AddView(relayLayout);
            layout.AddView(relayLayout2);
        }

        /// <summary>
        /// Builds a single door cell inline with the large images, in the same shape CreateGroup
        /// produces. The cell is added to the layout before the tap handler is attached.
        /// </summary>
        void LayoutOne(Door door, LinearLayout layout)
        {
            var doorBtn = new Button(this) { Text = "", Id = iID };

            if (door.Enable)
            {
                doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_normal));
            }
            else
            {
                doorBtn.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_disable));
            }

            var rlLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            rlLayoutParams.AddRule(LayoutRules.CenterHorizontal);
            doorBtn.LayoutParameters = rlLayoutParams;

            var txtView = new TextView(this) { Text = door.Content };
            txtView.SetTextColor(Color.ParseColor("#777777"));
            var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
            txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
            txt_RelativeLayoutParams.AddRule(LayoutRules.Below, doorBtn.Id);
            txtView.LayoutParameters = txt_RelativeLayoutParams;
            txtView.SetMaxWidth(100);

            var relayLayout = new RelativeLayout(this);
            relayLayout.AddView(doorBtn);
            relayLayout.AddView(txtView);
            relayLayout.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
            relayLayout.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);

            layout.AddView(relayLayout);

            CreateButtenEvent(doorBtn, door, Resource.Drawable.kuso_btn_normal, Resource.Drawable.kuso_btn_press);
        }

        /// <summary>
        /// Handles a door button's tap. An enabled door shows press_rsid and ignores taps for
        /// APP.DOORDELAY milliseconds, then returns to normal_rsid. A disabled door keeps its look
        /// but still reaches ClickDoorButton with door.Enable passed as auth, so OnOpen can offer a
        /// paid activation for it.
        /// </summary>
        void CreateButtenEvent(Button button, Door door, int normal_rsid, int press_rsid) {
            button.Click += (sender, e) =>
            {
                Log.Debug(APP.TAG, TAG + "Open Door:" + door.Id + ":" + door.Enable + ":" + door.Content);
                if (door.Enable)
                {
                    button.SetBackgroundDrawable(Resources.GetDrawable(press_rsid));
                    button.Enabled = false;
                }
                Log.Debug(APP.TAG,TAG + "BUTTON:" + door.Id);

                ClickDoorButton(door.Id, door.Content, door.Enable);

                if (door.Enable)
                {
                    new Handler().PostDelayed(() =>
                    {
                        button.Enabled = true;
                        button.SetBackgroundDrawable(Resources.GetDrawable(normal_rsid));
                    }, APP.DOORDELAY);
                }
            };
        }

        /// <summary>
        /// Clears both door containers, then picks a layout by count. One to three doors go into
        /// the ll_noDoors linear layout; four or more go into the tl_twoDoors table. Zero doors
        /// leave both containers empty after a log entry.
        /// </summary>
        void CreateDoors(IList<Door> doors)
        {
            var layout = FindViewById<TableLayout>(Resource.Id.tl_twoDoors);
            layout.RemoveAllViews();

            var layout2 = FindViewById<LinearLayout>(Resource.Id.ll_noDoors);
            layout2.RemoveAllViews();

            switch (doors.Count)
            {
                case 0:
                    Log.Error(APP.TAG, TAG + "doors count zero");
                    return;
                case 1:
                    LayoutOne(doors[0], layout2);
                    break;
                case 2:
                    LayoutTwo(doors[0], doors[1], layout2);
                    break;
                case 3:
                    LayoutThree(doors[0], doors[1], doors[2], layout2);
                    break;
                default:
                    LayoutMany(doors, layout);
                    break;
            }
        }

        // 更改布局
        void CreateSmallDoors(IList<Door> doors)
        {
            // Lays out all doors in rows of three with the cell-style images and pads the last row
            // with blanks, as LayoutMany does. Unlike CreateDoors, it adds to tl_twoDoors without
            // clearing it first. Enabled doors start with door_cell_press and disabled ones with
            // door_cell_normal. After a tap the button switches to the right-style pressed image,
            // then to the right-style normal image.
            var layout = FindViewById<TableLayout>(Resource.Id.tl_twoDoors);
            TableRow tr_layout = null;

            for (int j = 0; j < doors.Count; j++)
            {
                var door = doors[j];

                var button = new Button(this) { Text = "", Id = iID };

                if (door.Enable)
                {
                    button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.door_cell_press));
                }
                else
                {
                    button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.door_cell_normal));
                }

                var rl_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                rl_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
                button.LayoutParameters = rl_LayoutParams;

                var txtView = new TextView(this) { Text = door.Content };
                txtView.SetTextColor(Color.ParseColor("#777777"));
                var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
                txt_RelativeLayoutParams.AddRule(LayoutRules.Below, button.Id);
                txtView.LayoutParameters = txt_RelativeLayoutParams;
                txtView.SetMaxWidth(100);

                var layout_n = new RelativeLayout(this);
                layout_n.AddView(button);
                layout_n.AddView(txtView);
                layout_n.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
                layout_n.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent, 1.0f);

                // j = 0, 3, 6, ... opens a new row. tr_layout is added to the table while still
                // empty and is filled as the loop goes on.
                if (j % 3 == 0)
                {
                    tr_layout = new TableRow(this);
                    tr_layout.LayoutParameters = new TableLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    tr_layout.WeightSum = 3.0f;
                    layout.AddView(tr_layout);
                }

                tr_layout.AddView(layout_n);

                button.Click += (sender, e) =>
                {
                    Log.Debug("Open Door", door.Id + ":" + door.Enable + ":" + door.Content);
                    if (door.Enable)
                    {
                        button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_right_press));
                        button.Enabled = false;
                    }
                    Log.Debug("BUTTON", door.Id.ToString());

                    ClickDoorButton(door.Id, door.Content, door.Enable);

                    if (door.Enable)
                    {
                        new Handler().PostDelayed(() =>
                        {
                            button.Enabled = true;
                            button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_right_normal));
                        }, APP.DOORDELAY);
                    }
                };

                iID++;
            }

            if (doors.Count % 3 != 0)
            {
                for (int i = 0; i < 3 - doors.Count % 3; i++)
                {
                    var button = new Button(this) { Text = "", Id = iID };
                    button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.kuso_btn_long_none));
                    RelativeLayout.LayoutParams layoutBtn_LayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    layoutBtn_LayoutParams.AddRule(LayoutRules.CenterHorizontal);
                    button.LayoutParameters = layoutBtn_LayoutParams;

                    var txtView = new TextView(this) { Text = "" };
                    txtView.SetTextColor(Color.ParseColor("#777777"));
                    var txt_RelativeLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    txt_RelativeLayoutParams.AddRule(LayoutRules.CenterHorizontal);
                    txt_RelativeLayoutParams.AddRule(LayoutRules.Below, button.Id);
                    txtView.LayoutParameters = txt_RelativeLayoutParams;
                    txtView.SetMaxWidth(100);

                    var layout_n = new RelativeLayout(this);
                    layout_n.AddView(button);
                    layout_n.AddView(txtView);
                    layout_n.SetBackgroundResource(Resource.Drawable.kuso_btn_bg);
                    layout_n.LayoutParameters = new TableRow.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent, 1.0f);

                    tr_layout.AddView(layout_n);

                    iID++;
                }
            }
        }

        /// <summary>
        /// Handles a unit choice. It finds that unit's doors in _areas and rebuilds the door
        /// buttons, then records the unit name and index in _um so the next resume selects the unit
        /// again. It does nothing until a community has been chosen, and a null door list from
        /// fxUtil throws.
        /// </summary>
        void cell_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;

            if (string.IsNullOrEmpty(_current_area))
            {
                Log.Warn(APP.TAG, TAG + "current area is empty");
                return;
            }

            var cellText = spinner.GetItemAtPosition(e.Position).ToString();
            var adapterData = fxUtil.GetDoorsList(_areas, _current_area, cellText);
            if (adapterData == null)
            {
                Log.Error(APP.TAG, TAG + "door data Get error");
                throw new ApplicationException("door data Get error");
            }

            Door[] doorsArray = fxUtil.GetDoors(_areas, _current_area, cellText);

            // The old buttons are removed before the new ones are built.
            ClearDoors();

            var doors = new List<Door>();
            for (int i = 0; i < doorsArray.Length; i++)
            {
                doors.Add(doorsArray[i]);
            }

            if (doors != null && doors.Count > 0)
            {
                CreateDoors(doors);
            }

            _um.SetUnitName(cellText);
            _um.SetUnitIndex(e.Position);
        }

        /// <summary>
        /// Asks for the login password before opening a door while a recent opening is still
        /// recorded. The typed text must equal _um.Password exactly. A match calls OnOpen directly,
        /// bypassing ClickDoorButton's checks and adding no entry to _openedIdPerSec. A mismatch
        /// shows a wrong-password toast, and Cancel just closes the dialog.
        /// </summary>
        void AlertInputPassword4Open(int id, string name, bool auth)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetMessage("请输入登录密码");

            EditText input = new EditText(this);
            input.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;

            alert.SetView(input);

            alert.SetPositiveButton("确定", (sender, e) =>
            {
                if (input.Text == _um.Password)
                {
                    OnOpen(id, name, auth);
                }
                else
                {
                    Action action = () =>
                    {
                        Toast.MakeText(this, "密码错误", ToastLength.Short).Show();
                    };
                    RunOnUiThread(action);
                }
            });

            alert.SetNegativeButton("取消", (sender, e) =>
            {
                return;
            });

            alert.Show();
        }

        /// <summary>
        /// Filters door taps before OnOpen. A tap is handled only when fxUtil.IsLongPress(ref
        /// old_datetime, 500) returns true; other taps only count toward the nine-tap warning. For
        /// an authorized door, any opening recorded within the last APP.LIMITCLICKDOOR seconds, for
        /// this door or another, requires the password first. Otherwise the door opens and the time
        /// is recorded. Unauthorized doors go straight to OnOpen.
        /// </summary>
        void ClickDoorButton(int id, string name, bool auth)
        {
            if (fxUtil.IsLongPress(ref old_datetime, 500))
            {
                DateTime now_time = DateTime.Now;
                List<Tuple<DateTime, int>> lstIdPerSec = new List<Tuple<DateTime, int>>();
                List<Tuple<DateTime, int>> lstRemove = new List<Tuple<DateTime,int>>();
                if (auth)
                {
                    foreach (var itor in _openedIdPerSec)
                    {
                        // Whole seconds since the recorded opening, truncated by integer division.
                        // An entry 2.9 s old counts as 2 and is kept while the limit is above 2.
                        if ((now_time - itor.Item1).Ticks / TimeSpan.TicksPerSecond < APP.LIMITCLICKDOOR)
                        {
                            lstIdPerSec.Add(itor);
                        }
                        else
                        {
                            lstRemove.Add(itor);
                        }
                    }

                    // Entries are removed after the scan because removing from _openedIdPerSec
                    // inside its own foreach would throw.
                    foreach (var itor in lstRemove)
                    {
                        _openedIdPerSec.Remove(itor);
                    }

                    if (lstIdPerSec.Count > 0)
                    {
                        AlertInputPassword4Open(id, name, auth);
                    }
                    else
                    {
                        OnOpen(id, name, auth);
                        // Recorded when the request is sent, not when it succeeds, so a failed
                        // opening still starts the waiting period.
                        _openedIdPerSec.Add(new Tuple<DateTime,int>(now_time, id));
                    }
                }
                else
                {
                    OnOpen(id, name, auth);
                }

                ester_egg = 0;
            }
            else
            {
                // A rejected tap. On the ninth one in a row, a toast asks the user not to press so
                // fast.
                ester_egg += 1;
                if (ester_egg == 9)
                {
                    Toast.MakeText(this, "亲，请不要按太快哦!", ToastLength.Short).Show();
                    ester_egg = 0;
                }
            }

            
        }

        /// <summary>
        /// Sends API.OPENDOOR with the door id and reports the result in toasts. When an
        /// unauthorized door opens, IsNeedReload is set and Load runs a second later, so the fresh
        /// index shows the door's new state. A refusal becomes a DoorException, handled below. Null
        /// responses, missing keys and bad casts fall to the generic failure toast.
        /// </summary>
        void OnOpen(int id,string name, bool auth)
        {
            fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.OPENDOOR,
                new Dictionary<string, string>(){{"id",id.ToString()}}, 
                RestSharp.Method.GET, 
                (response, handle)=>{
                    string failMsg = "";
                    try
                    {
                        Log.Debug("OPEN res", response.Content);
                        var dicJson = fxUtil.ParseResponseStr(response.Content);
                        if ((bool)dicJson["success"] == true)
                        {
                            if (!auth)
                            {
                                Log.Debug(APP.TAG, TAG + "reload door status");
                                IsNeedReload = true;
                                new Handler().PostDelayed(Load, 1000);
                            }
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "打开" + name + "成功", ToastLength.Short).Show();
                            });
                        }
                        else
                        {
                            // The server's message is kept for the toast; a null message is
                            // replaced by the default failure text.
                            failMsg = (string)(dicJson["message"] ?? "打开失败");
                            throw new DoorException(ERR.DOORFAIL);
                        }
                    }
                    catch (DoorException e)
                    {
                        Log.Warn("Locker", e.Message);
                        if (!auth)
                        {
                            // For an unauthorized door, a server message containing "请联系" is shown
                            // as it is. Any other refusal opens FailOpen's paid activation dialog.
                            if (failMsg.Contains("请联系"))
                            {
                                RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(this, failMsg, ToastLength.Short).Show();
                                    });
                            }
                            else
                            {
                                FailOpen(id);
                            }
                        }
                        else
                        {
                            RunOnUiThread(()=>{
                                Toast.MakeText(this, failMsg, ToastLength.Short).Show();
                            });
                        }
                    }
                    catch (SystemException e)
                    {

                        Log.Error(APP.TAG, TAG + "OPEN DOOR ERR:" + e.Message);
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "打开失败", ToastLength.Short).Show();
                        });
                    }
                }, @"https://www.doorlock.example", 30500);
        }

        /// <summary>
        /// Offers a paid activation after an unauthorized door failed to open. Confirming posts
        /// API.PAY with the door id. On success a toast appears, and 100 ms later a fresh API.INDEX
        /// request runs; its response is cached in the Intent and passed to Login(string), so the
        /// screen updates without a resume. Empty responses, a false success and exceptions each
        /// show their own failure toast.
        /// </summary>
        void FailOpen(int id)
        {
            var alertDlg = new AlertDialog.Builder(this);
            alertDlg.SetMessage(APP.COSTTIPS);
            alertDlg.SetNeutralButton("确定", (sender, e) =>
            {
                Log.Debug(APP.TAG, TAG + "FailOpen:sure");
                fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.PAY,
                    new Dictionary<string, string>() { { "id", id.ToString() } },
                    RestSharp.Method.POST,
                    (response, handle) => RunOnUiThread(() =>
                    {
                        try
                        {
                            var res = response.Content;
                            if (string.IsNullOrEmpty(res))
                            {
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, "激活失败:返回错误", ToastLength.Short).Show();
                                });
                            }
                            else
                            {
                                var dicJson = fxUtil.ParseResponseStr(res);
                                if ((bool)dicJson["success"] == false)
                                {
                                    // The failure message defaults to an empty string when the
                                    // server sends none.
                                    JsonValue msg = dicJson["message"] ?? "";
                                    RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(this, "扣费失败:" + (string)msg, ToastLength.Short).Show();
                                    });
                                }
                                else
                                {
                                    Log.Debug(APP.TAG, TAG + "Pay:SUCCESS");
                                    RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(this, "激活成功", ToastLength.Short).Show();
                                    });
                                    IsNeedReload = true;
                                    new Handler().PostDelayed(() =>
                                        {
                                            fxUtil.DoRestfulAsync(_um.UserMobile, _um.Password, API.INDEX, null, RestSharp.Method.GET,
                                                (response2, handle2) => RunOnUiThread(() =>
                                                {
                                                    string login_res = response2.Content;
                                                    if (!string.IsNullOrEmpty(login_res))
                                                    {
                                                        this.Intent.PutExtra("login_index_res", login_res);
                                                        Login(login_res);
                                                    }
                                                }));
                                        }, 100);
                                }
                            }
                        }
                        catch (SystemException ex)
                        {
                            Log.Warn(APP.TAG, TAG + "FailOpen:" + ex.Message);
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "扣费失败:" + ex.Message, ToastLength.Short).Show();
                            });
                        }
                    }));
            });
            alertDlg.SetNegativeButton("取消", (sender, e) =>
            {
                Log.Debug(APP.TAG, TAG + "FailOpen:cancel");
            });

            // Shown through RunOnUiThread because OnOpen calls this from its network callback.
            RunOnUiThread(() =>
            {
                alertDlg.Show();
            });
        }


        protected override void OnPause()
        {
            // Hands the current user state back to Home before pausing; OnResume reads it back
            // from there.
            Log.Debug(APP.TAG, TAG + "pause");
            (Parent as Home).UpdateUserManager(_um);
            base.OnPause();
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back is consumed and the launcher's home screen is started instead, so the Back key
            // does not finish this activity. Other keys get the default handling.
            if (Keycode.Back == keyCode)
            {
                Intent intent = new Intent(Intent.ActionMain);
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddCategory(Intent.CategoryHome);
                StartActivity(intent);
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        #endregion

        #region shelve
        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Saves the serialized UserManager under "um". OnCreate needs this string when
            // recreating the activity and throws without it.
            outState.PutString("um", _um.ToString());
            base.OnSaveInstanceState(outState);
        }
        #endregion

        #region Service Invoke
        protected override void OnStart()
        {
            // Binds to the notify service through the application context on every start and makes
            // sure the periodic alarm exists. Binding is asynchronous: mUmMessenger and isBound
            // are set only when OnServiceConnected runs, so messages sent before then are skipped.
            base.OnStart();
            Log.Debug(APP.TAG, TAG + "OnStart");
            notifyServiceIntent = new Intent("com.telvilin.DoorNotifyService");
            doorServiceConnection = new DoorServiceConnection(this);
            this.ApplicationContext.BindService(notifyServiceIntent, doorServiceConnection, Bind.AutoCreate);

            SchedulesNotifyUpdates();
        }

        protected override void OnStop()
        {
            // Unbinds the connection made in OnStart and clears the binding state. The null check
            // stops a second stop from unbinding twice.
            base.OnStop();
            Log.Debug(APP.TAG, TAG + "OnStop");

            if (doorServiceConnection != null)
            {
                ApplicationContext.UnbindService(doorServiceConnection);
                doorServiceConnection = null;
                isBound = false;
            }
        }

        /// <summary>
        /// Starts the notify service through a repeating wall-clock alarm. The first trigger time
        /// is 0, which is already past, so it fires at once; after that it repeats every 600000 ms,
        /// which is 10 minutes. CancelCurrent replaces any earlier pending intent with the same
        /// request code.
        /// </summary>
        void SchedulesNotifyUpdates()
        {
            if (!IsAlarmSet())
            {
                var alarmManager = (AlarmManager)GetSystemService(Context.AlarmService);
                PendingIntent pendingIntent = PendingIntent.GetService(this, 0, notifyServiceIntent, PendingIntentFlags.CancelCurrent);
                alarmManager.SetRepeating(AlarmType.Rtc, 0, 600000, pendingIntent);
            }
            else
            {
                Log.Debug(APP.TAG, TAG + "alarm already set");
            }
        }

        bool IsAlarmSet()
        {
            // With NoCreate, GetBroadcast returns null instead of creating a pending intent when
            // no matching one exists, so a non-null result means one is already there.
            return PendingIntent.GetBroadcast(this, 0, notifyServiceIntent, PendingIntentFlags.NoCreate) != null;
        }

        /// <summary>
        /// Reads the count from the bound notify service and logs it when it is positive. It does
        /// nothing while the service is not bound.
        /// </summary>
        void GetNotifications()
        {
            Action action = () =>
            {
                int client_count = binder.GetNotifyService().GetCount();
                if (client_count > 0)
                {
                    Log.Debug(APP.TAG, TAG + "count from notify:" + client_count);
                }
            };
            if (isBound)
            {
                RunOnUiThread(action);
            }
        }
        #endregion

        #region Service Deal Class
        /// <summary>
        /// Links the bind call to the activity. On connect it wraps the service binder in a
        /// Messenger stored in mUmMessenger, and on disconnect it disposes and clears it. Both
        /// callbacks also update isBound, which GetNotifications checks.
        /// </summary>
        class DoorServiceConnection : Java.Lang.Object, IServiceConnection
        {
            private const string TAG = "[DoorServiceConnection]";
            Locker activity;

            public DoorServiceConnection(Locker activity)
            {
                Log.Debug(APP.TAG, TAG + "DoorServiceConnection ctor");
                this.activity = activity;
            }

            public void OnServiceConnected(ComponentName name, IBinder service)
            {
                Log.Debug(APP.TAG, TAG + "DoorServiceConnection OnServiceConnected");
                activity.mUmMessenger = new Messenger(service);
                activity.isBound = true;
            }

            public void OnServiceDisconnected(ComponentName name)
            {
                Log.Debug(APP.TAG, TAG + "DoorServiceConnection OnServiceDisconnected");
                activity.mUmMessenger.Dispose();
                activity.mUmMessenger = null;
                activity.isBound = false;
            }
        }

        /// <summary>
        /// True between OnServiceConnected and either OnServiceDisconnected or OnStop.
        /// </summary>
        bool isBound;
        DoorNtServiceBinder binder;
        NotifyReceiver notifyReceiver;
        Intent notifyServiceIntent;
        DoorServiceConnection doorServiceConnection;

        /// <summary>
        /// Messenger to the notify service, null until connected; each sender checks it before
        /// calling Send.
        /// </summary>
        Messenger mUmMessenger = null;
        Message mUmMessage;
        /// <summary>
        /// Reply target passed in ReplyTo, so the service's answers reach IncommingHandler.
        /// </summary>
        Messenger messenger_reciever;

        /// <summary>
        /// Asks the hosting Locker to read notifications by casting the context to Locker. It then
        /// aborts the broadcast, so later receivers of an ordered broadcast do not get it.
        /// </summary>
        class NotifyReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                ((Locker)context).GetNotifications();
                InvokeAbortBroadcast();
            }
        }

        /// <summary>
        /// Handles the service's replies. Both codes read "notify_count" as a decimal integer
        /// string and update Home's notification icon. SET_COMMUNITYID passes any count, including
        /// 0, while CHANGE_COMMUNITYID updates only for counts above 0. A non-numeric count makes
        /// Int32.Parse throw.
        /// </summary>
        class IncommingHandler : Handler
        {
            private const string TAG = "[IncommingHandler]";
            Activity activity;
            public IncommingHandler(Activity activity)
            {
                this.activity = activity;
            }

            public override void HandleMessage(Message msg)
            {
                switch (msg.What)
                {
                    case SET_COMMUNITYID:
                        Log.Debug(APP.TAG, TAG + "receive init community from service");
                        string countstr = msg.Data.GetString("notify_count");
                        if (!string.IsNullOrEmpty(countstr))
                        {
                            int count = Int32.Parse(countstr);
                            (activity.Parent as Home).UpdateNotifyIco(count);
                            break;
                        }
                        break;
                    case CHANGE_COMMUNITYID:
                        {
                            Log.Debug(APP.TAG, TAG + "receive change community from service");
                            string countstr2 = msg.Data.GetString("notify_count");

                            if (!string.IsNullOrEmpty(countstr2))
                            {
                                int count = Int32.Parse(countstr2);
                                if (count > 0)
                                {
                                    (activity.Parent as Home).UpdateNotifyIco(count);
                                }
                            }
                            break;
                        }
                    default:
                        base.HandleMessage(msg);
                        break;
                }
            }
        }
        #endregion
    }
}
