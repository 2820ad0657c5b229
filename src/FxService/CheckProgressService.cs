/*
 * A started Android service restores the user from the "um" extra and polls a progress endpoint
 * every 30 seconds on a timer. Each response lists communities and their units. While the user is
 * not yet marked verified, a unit in the pass state marks the user verified, flags a reload, and
 * downloads profile fields into the user manager. Units whose state is not the unknown value are
 * removed from the CPTaskManager singleton list, and the service stops itself once that list is
 * empty. Text queued during a tick is shown as a toast at the end of that tick.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using System.Collections.Generic;
using RestSharp;
using Android.Util;
using System.Json;
using JsonObject = System.Json.JsonObject;
using System.Threading;
using DoorAndroid;
using Android.Widget;
using DoorAndroid.Config;
namespace DoorAndroid.FxService
{
	[Service]
    public class CheckProgressService : Service
    {
        private const string TAG = "[CheckProgressService]";
        private static object locker = new object();
        System.Threading.Timer _timer;
        UserManager _um;
        string _userMobile;
        /// <summary>
        /// This text is set during a timer tick, shown as a toast at the end of that same tick, and
        /// then cleared.
        /// </summary>
        string showTips = "";
		public CheckProgressService ()
		{
		}
		/// <summary>
		/// Without a "um" extra, _um and the mobile number stay unset, so each tick only logs.
		/// </summary>
		public override void OnStart (Intent intent, int startId)
		{
			base.OnStart (intent, startId);
			Log.Debug (APP.TAG, TAG + "Check Service start");
			// A null intent is treated the same as a missing extra.
			string um = intent == null ? null : intent.GetStringExtra ("um");
			if (!string.IsNullOrEmpty (um)) {
				_um = new UserManager ();
				_um.Restore (um);
				_userMobile = _um.UserMobile;
			}
			// Each start replaces any running timer, so repeated starts restart polling at once
			// rather than adding timers.
			CheckProgress ();
		}
		public override void OnDestroy ()
		{
			base.OnDestroy ();
			// Disposing stops further ticks, but a tick that is already running may still finish.
			_timer.Dispose ();
            Log.Debug(APP.TAG, TAG + "Check Service stopped");
		}
        public void CheckProgress()
        {

            // Disposing the old timer first keeps only one poll loop per service instance.
            if (_timer != null)
            {
                _timer.Dispose();
            }
            // Due time 0 and period 30000 ms mean the first check runs immediately and then every
            // 30 seconds. Callbacks run on thread-pool threads.
            _timer = new System.Threading.Timer((o) =>
            {
                Log.Debug(APP.TAG, TAG + "Check from simple service");
                // Polling keeps running without a user, and each tick only logs and returns.
                if (string.IsNullOrEmpty(_userMobile))
                {
                    Log.Warn(APP.TAG, TAG + "User mobile empty");
                    return;
                }
                try
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("mobile", _userMobile);
                    // The progress request carries only the mobile number, with empty credentials.
                    string ret = fxUtil.DoRestful("", "", API.PROGRESS, dic, Method.GET, 30500);
                    if (string.IsNullOrEmpty(ret))
                    {
                        Log.Warn(APP.TAG, TAG + " progress time out");
                    }
                    else
                    {
                        try
                        {
                            JsonObject json = fxUtil.ParseResponseStr(ret);
                            // A missing or non-boolean "success" throws here, and the
                            // catch below logs it.
                            if (json != null && (bool)json["success"])
                            {
                                JsonValue data = json["data"];
                                // The data is read as an array of entries, each holding a
                                // community with a "unit" array.
                                foreach (JsonValue i in data)
                                {
                                    JsonValue community = i["community"];
                                    JsonValue unit = community["unit"];
                                    foreach (JsonValue myunit in unit)
                                    {
                                        if (_um != null && !_um.IsContainVerifyPassed)
                                        {

                                            // ToString on a JSON string value gives its quoted
                                            // JSON text, and RemoveDQ's result is what gets
                                            // compared with the pass value.
                                            if (fxUtil.RemoveDQ(myunit["state"].ToString()) == WEBSITE.PROGRESSPASS)
                                            {
                                                showTips = "审核通过";
                                                _um.SetIsContainVerifyPassed(true);
                                                Log.Debug(APP.TAG, TAG + "set need true");
                                                Locker.IsNeedReload = true;

                                                //getInfo
                                                string infoRet = fxUtil.DoRestful(_um.UserMobile, _um.Password, API.DOWNINFO, null, Method.GET, 30500);
                                                if (string.IsNullOrEmpty(infoRet))
                                                {
                                                    Log.Warn(APP.TAG, TAG + "Download Info timeout");
                                                    // This exception is caught by the inner handler,
                                                    // which skips the rest of the response, yet the
                                                    // queued tip is still shown. Because verification is
                                                    // already marked, later ticks do not retry the
                                                    // download.
                                                    throw new DoorException(ERR.INDEX);
                                                }
                                                JsonObject obj = fxUtil.ParseResponseStr(infoRet);
                                                if (obj.ContainsKey("success") && (bool)obj["success"])
                                                {
                                                    JsonValue info = obj["data"];
                                                    try
                                                    {
                                                        _um.SetEmail((string)info["email"]);
                                                        _um.SetPhone((string)info["mobile"]);
                                                        _um.SetID((string)info["idNumber"]);
                                                        _um.SetName((string)info["name"]);
                                                    }
                                                    catch (ArgumentException e)
                                                    {
                                                        Log.Debug(APP.TAG, TAG + "Login response download data:" + e.Message);
                                                    }
                                                }
                                                else
                                                {
                                                    // Both spellings lead to the same auth error. A
                                                    // failure with neither key is ignored, and the unit
                                                    // loop continues.
                                                    if (obj.ContainsKey("Message"))
                                                    {
                                                        throw new DoorException(ERR.AUTH);
                                                    }
                                                    else if (obj.ContainsKey("message"))
                                                    {
                                                        throw new DoorException(ERR.AUTH);
                                                    }
                                                }
                                            }
                                        }

                                        // Any state other than unknown, including pass, counts as
                                        // settled for task tracking.
                                        if (fxUtil.RemoveDQ((string)myunit["state"]) != WEBSITE.PROGRESSUNKNOW)
                                        {
                                            // For example, with two tracked units, settling one
                                            // leaves Count at 1 and polling goes on. Settling the
                                            // last one gives 0 and stops the service.
                                            if (CPTaskManager.Instance.Contains(community["id"].ToString(), (string)myunit["name"]))
                                            {
                                                CPTaskManager.Instance.RemoveAll(community["id"].ToString(), (string)myunit["name"]);
                                                if (CPTaskManager.Instance.Count == 0)
                                                {
                                                    // StopSelf leads to OnDestroy, which disposes the
                                                    // timer, and the rest of the current tick still
                                                    // runs.
                                                    StopSelf();
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Error(APP.TAG, TAG + "STATUS:" + e.Message);
                        }
                    }
                }
                catch (SystemException ee)
                {
                    // This handler covers failures of the progress request itself. Anything thrown
                    // while reading the response is already caught by the inner handler.
                    Log.Warn(APP.TAG, TAG + ee.Message);
                }
                if (!string.IsNullOrEmpty(showTips))
                {
                    // The text is copied to a local because showTips is cleared before the posted
                    // toast runs.
                    string tips = showTips;
					// The toast is posted to the application's synchronization context so it is
					// built on the main thread rather than on the timer thread.
					Application.SynchronizationContext.Post(delegate {
                    Toast.MakeText(this, tips, ToastLength.Long).Show(); }, null);
                    showTips = "";
                }
            }, null, 0, 30000);
        }

        /// <summary>
        /// Binding is not supported: returning a null binder leaves starting the service as the
        /// only way to use it.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            Log.Error(APP.TAG, TAG + "NotImplemented");
            return null;
        }
    }
}
