/*
 * Fetches a community's notice categories, each with its unread count, from the server.
 * DoorNotifyService and NotifyService both reach this through their private UpdateNotifies, which
 * pass the call to the shared static FetchNotifies. Every failure yields null rather than an empty
 * list, so a caller can tell a failed fetch from a community with no categories.
 */
using System;
using System.Collections.Generic;
using System.Json;
using Android.Util;
using RestSharp;
using DoorAndroid.Config;

namespace DoorAndroid.FxService
{
    public partial class DoorNotifyService
    {
        private List<FxNotify> UpdateNotifies(string mobile, string password, string communityId)
        {
            return NotifyService.FetchNotifies(mobile, password, communityId);
        }
    }

    public partial class NotifyService
    {
        private List<FxNotify> UpdateNotifies(string mobile, string password, string communityId)
        {
            return FetchNotifies(mobile, password, communityId);
        }

        /// <summary>
        /// One FxNotify per notice category of the community, with its unread count; null when the
        /// request or its reply fails.
        /// </summary>
        internal static List<FxNotify> FetchNotifies(string mobile, string password, string communityId)
        {
            try
            {
                string res = fxUtil.DoRestful(mobile, password, API.NOTIFYS,
                    new Dictionary<string, string> { { "communityId", communityId } }, Method.GET, 30500);
                if (string.IsNullOrEmpty(res))
                {
                    return null;
                }
                var json = fxUtil.ParseResponseStr(res);
                // A missing key, a value of the wrong type or an unparsable number raises a
                // SystemException and ends in the catch below. One bad category therefore drops
                // the whole list.
                if (!(bool)json["success"])
                {
                    return null;
                }
                var notifies = new List<FxNotify>();
                foreach (JsonValue item in json["data"]["category"])
                {
                    // ToString gives the value's JSON text, which keeps the quotes around a
                    // string. That text goes through fxUtil.RemoveDQ before Int32.Parse.
                    notifies.Add(new FxNotify
                    {
                        ID = Int32.Parse(fxUtil.RemoveDQ(item["id"].ToString())),
                        Name = fxUtil.RemoveDQ(item["name"].ToString()),
                        Count = Int32.Parse(fxUtil.RemoveDQ(item["count"].ToString()))
                    });
                }
                return notifies;
            }
            catch (SystemException e)
            {
                Log.Warn(APP.TAG, TAG + "UpdateNotifies:" + e.Message);
                return null;
            }
        }
    }
}
