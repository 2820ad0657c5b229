/*
 * Background polling and alerting for new notices: an IntentService fetches per-item notice counts
 * with the stored credentials and, when any count is positive, sends an ordered NotifiesUpdated
 * broadcast carrying the incoming "um" extra. NotificationReceiver, registered for that action at
 * priority -1000, turns the broadcast into a status-bar notification that opens Home. Bound
 * clients reach the service through NotifyServiceBinder and read the last fetched list with
 * GetNotifies.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Json;
using DoorAndroid.Config;

namespace DoorAndroid.FxService
{
    [Service]
    [IntentFilter(new string[] { "com.telvilin.NotifyService" })]
    public partial class NotifyService : IntentService
    {
        private const string TAG = "[NotifyService]";
        public const string NotifiesUpdatedAction = "NotifiesUpdated";

        private IBinder binder;
        // Last result of UpdateNotifies; null until the first handled intent and replaced on each
        // one.
        private List<FxNotify> notifies;

        public string CommunityId;

        public string UserName;
        public string Password;
        private UserManager _um;

        protected override void OnHandleIntent(Intent intent)
        {
            Log.Debug(APP.TAG, TAG + "OnHandleIntent");

            // IntentService calls this on a worker thread; nothing is fetched unless CommunityId,
            // UserName and Password have all been set to non-empty values.
            if (!String.IsNullOrEmpty(UserName) && !String.IsNullOrEmpty(Password) &&
            !String.IsNullOrEmpty(CommunityId))
            {
                notifies = UpdateNotifies(UserName, Password, CommunityId);
                if (notifies != null)
                {
                    bool hasNewNotifies = false;
                    // Stops at the first entry with a positive Count; an empty list sends nothing.
                    for (int i = 0, count = notifies.Count; i < count; i++)
                    {

                        if (notifies[i].Count > 0)
                        {
                            hasNewNotifies = true;
                            break;
                        }
                    }
                    if (hasNewNotifies)
                    {
                        var intentEvent = new Intent(NotifiesUpdatedAction);
                        // The "um" extra is copied through unchanged so the receiver can restore
                        // the user from it.
                        intentEvent.PutExtra("um", intent.GetStringExtra("um"));
                        // Ordered delivery lets higher-priority receivers handle it first; the
                        // null permission lets any receiver get it.
                        SendOrderedBroadcast(intentEvent, null);
                    }
                }
            }

        }

        public override IBinder OnBind(Intent intent)
        {
            Log.Debug(APP.TAG, TAG + "OnBind");
            // A new binder wrapping this instance is created on every bind.
            binder = new NotifyServiceBinder(this);
            return binder;
        }

        public List<FxNotify> GetNotifies()
        {
            Log.Debug(APP.TAG, TAG + "GetNotifies");
            return notifies;
        }
    }

    public class NotifyServiceBinder : Binder
    {
        NotifyService service;

        public NotifyServiceBinder(NotifyService service)
        {
            this.service = service;
        }

        public NotifyService GetNotifyService()
        {
            return service;
        }
    }

    public class FxNotify
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
    }
    /// <summary>
    /// Priority -1000 places this receiver late in the ordered broadcast, so it only sees
    /// broadcasts that no earlier receiver has aborted.
    /// </summary>
    [IntentFilter(new string[] { NotifyService.NotifiesUpdatedAction }, Priority = -1000)]
    [BroadcastReceiver]
    public class NotificationReceiver : BroadcastReceiver
    {
        private const string TAG = "NotificationReceiver";
        public override void OnReceive(Context context, Intent intent)
        {
            Log.Debug(APP.TAG, TAG + "OnReceive new notify");

            var nmanager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            Notification notification = new Notification(Resource.Drawable.hr, "咔咔开门新通知");

            var um = intent.GetStringExtra("um");
            // Without a "um" extra no notification is posted.
            if (!String.IsNullOrEmpty(um))
            {
                UserManager userManager = new UserManager();
                // The restored UserManager supplies CommunityName for the notification title.
                userManager.Restore(um);
                Intent notificationIntent = new Intent(context, typeof(Home));
                notificationIntent.PutExtra("um", um);
                notificationIntent.AddFlags(ActivityFlags.BroughtToFront);
                notificationIntent.PutExtra("switch", "notify");
                PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, notificationIntent, 0);
                notification.SetLatestEventInfo(context, userManager.CommunityName + "新通知", "咔咔开门新通知", pendingIntent);
                // The fixed id 0 makes each new notice replace the previous notification instead
                // of stacking.
                nmanager.Notify(0, notification);
            }
        }
    }
}
