/*
 * Keeps notification counts for a door account. A client binds and sends the account and community
 * over a Messenger; the service stores them, calls UpdateNotifies, and replies with the total. A
 * started intent later repeats the call with the stored values, broadcasts inside the app's own
 * package when the total is positive, and replies to the last known client. Account values and the
 * reply Messenger arrive through IncomingHandler, which forwards them to SetCommunity and
 * SetReplyMessenger. A start does nothing until some bind has delivered the account, because the
 * values live in static fields.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using RestSharp;
using Android.Util;
using System.Json;
using DoorAndroid.Config;

namespace DoorAndroid.FxService
{
    [Service (Exported = false)]
    [IntentFilter (new [] {"com.telvilin.DoorNotifyService" })]
    public partial class DoorNotifyService : IntentService
    {
        // Carries the Messenger taken from a message's ReplyTo to the service's SetReplyMessenger.
        public class SetMessengerArgs : EventArgs {
            private Messenger messenger;
            public Messenger MyMessenger{
                get{ return messenger; }
            }

            public SetMessengerArgs (Messenger messenger)
            {
                this.messenger = messenger;
            }
        }

        // Carries the account fields read from a MSG_CHANGE_COMMUNITY message to SetCommunity.
        public class CommunityArgs : EventArgs
        {
            public string mobile;
            public string password;
            public string communityId;
            public string um;

            public CommunityArgs(string mobile, string password, string communityId, string um)
            {
                this.mobile = mobile;
                this.password = password;
                this.communityId = communityId;
                this.um = um;
            }
        }
        // Receives client messages on the looper of the thread that created it and turns them into
        // calls of the two handlers given to its constructor.
        public class IncomingHandler : Handler {
            private EventHandler event_setCommunityParams;
            private EventHandler event_setReplyMessenger;

            public IncomingHandler(EventHandler handleMsg, EventHandler setReplyMessengerHandler) {			
                event_setCommunityParams += handleMsg;
                event_setReplyMessenger += setReplyMessengerHandler;
            }	
            public override void HandleMessage (Message msg)
            {
                // Any message with ReplyTo set replaces the stored reply Messenger before its What
                // is examined, so replies go to the latest sender.
                if (msg.ReplyTo != null) {
                    Log.Debug (APP.TAG, TAG + "set reply messenger");
                    event_setReplyMessenger(this, new SetMessengerArgs(msg.ReplyTo));
                }
                switch (msg.What) {
                // 更改服务中相关params
                case MSG_CHANGE_COMMUNITY:
                {
                    Log.Debug (APP.TAG, TAG + "get change community msg");
                    // These keys must match what the client puts in the bundle; a missing key
                    // yields null, which SetCommunity stores as it is.
                    string mobile = msg.Data.GetString ("UserMobile");
                    string psw = msg.Data.GetString ("Password");
                    var communityId = msg.Data.GetString ("CommunityId");
                    string u = msg.Data.GetString ("um");
                    Log.Debug(APP.TAG, TAG + "mobile:" + mobile +
								           " communityid:" + communityId);

                        if(event_setCommunityParams != null) 
                            event_setCommunityParams(this, new CommunityArgs(mobile, psw, communityId, u));
                    break;
                 }
                // Unknown What values go to the base handler and change no parameters.
                default:
                    base.HandleMessage (msg);
                    break;
                }
            }
        }
        private const string TAG = "[DoorNotifyService]";
        public const int MSG_CHANGE_COMMUNITY = 0;
        public const string NotifiesUpdatedAction = "NotifiesUpdated";

        // Handed out through OnBind; its handler is built in the constructor, so every binding
        // client talks to the same IncomingHandler.
        private Messenger inMessenger;

        // Last Messenger seen in a client's ReplyTo; while it is null, replies are skipped.
        private Messenger replyMessenger;

        private List<FxNotify> notifies;

        // Last computed total, read through GetCount; SetCommunity writes any total,
        // OnHandleIntent only totals above zero.
        private int AllNTCount;



        // Static, so values set through a bound instance are still there for the instance Android
        // creates to handle a started intent.
        private static string mobile;
        private static string password;
        private static string communityId;
        private static string um;
        public DoorNotifyService ()
        {
            Log.Debug (APP.TAG, TAG + "DoorNotifyService ctor");
            inMessenger = new Messenger (new IncomingHandler (SetCommunity, SetReplyMessenger));
        }

        public void SetReplyMessenger(Object sender, EventArgs e){
            var arg = e as SetMessengerArgs;
            replyMessenger = arg.MyMessenger;
        }

        public void SetCommunity(Object sender, EventArgs e){

            // A direct cast, so any EventArgs other than CommunityArgs throws
            // InvalidCastException.
            var arg = (CommunityArgs)e;
            mobile = arg.mobile;
            password = arg.password;
            um = arg.um;
            communityId = arg.communityId;

            var allNotifies = UpdateNotifies (mobile, password, communityId);
            if (allNotifies != null) {
                int count = 0;
                // Only positive counts are added: counts 3, -1 and 2 give a total of 5.
                for (int i = 0; i < allNotifies.Count; i++) {
                    if(allNotifies[i].Count > 0)
                        count += allNotifies[i].Count;
                }

                Log.Debug(APP.TAG, TAG + "get count from SetCommunity event");
                AllNTCount = count;
                // Replies with What MSG_CHANGE_COMMUNITY and the total as a string, even when the
                // total is zero.
                if(replyMessenger != null){
                    Message msg = Message.Obtain ();
                    msg.What = MSG_CHANGE_COMMUNITY;
                    Bundle bundle = new Bundle ();
                    bundle.PutString ("notify_count", count + "");
                    msg.Data = bundle;
                    replyMessenger.Send (msg);
                }
            }
        }

        protected override void OnHandleIntent(Intent intent)
        {
            Log.Debug (APP.TAG, TAG + "OnHandleIntent");

            // Nothing happens until SetCommunity has stored a non-empty mobile, password and
            // community id.
            if (!string.IsNullOrEmpty (mobile) && !string.IsNullOrEmpty (password) &&
				    !string.IsNullOrEmpty (communityId)) {

                notifies = UpdateNotifies (mobile, password, communityId);

                
                if (notifies != null) {
                    int count = 0;
                    for(int i=0; i<notifies.Count; i++){
                        if(notifies[i].Count > 0)
                            count += notifies[i].Count;
                    }

                    // A zero total sends neither the broadcast nor a reply, and it leaves
                    // AllNTCount unchanged.
                    if (count > 0) {
                        Log.Debug (APP.TAG, TAG + "get count from handle:" + count);
                        AllNTCount = count;
                        Intent intentUpdate = new Intent (NotifiesUpdatedAction);
                        // SetPackage limits the ordered broadcast to receivers in this app; the um
                        // extra is passed along unchanged.
                        intentUpdate.SetPackage (this.PackageName);
                        intentUpdate.PutExtra ("um", um);
                        this.SendOrderedBroadcast (intentUpdate, null);

                        if(replyMessenger != null){
                            Message msg = Message.Obtain ();
                            // This reply uses What 1, while SetCommunity sends 0, so a client can
                            // tell the two sources apart.
                            msg.What = 1;

                            Bundle bundle = new Bundle ();
                            bundle.PutString ("notify_count", count + "");
                            msg.Data = bundle;
                            replyMessenger.Send (msg);
                        }
                    }
                }                 
            }
       
        }

        public override IBinder OnBind(Intent intent)
        {
            Log.Debug (APP.TAG, TAG + "DoorNotifyService OnBind");
            // Clients get the Messenger's binder, so they reach the service only through messages
            // handled by IncomingHandler.
            return inMessenger.Binder;
        }
        
        public int GetCount(){
            return AllNTCount;
        }

        

        // Returns the list from the latest OnHandleIntent run. SetCommunity does not update it,
        // and it stays null until that run stores a result.
        public List<FxNotify> GetNotifies(){
            Log.Debug(APP.TAG, TAG + "GetNotifies");
            return notifies;
        }

    }

    /// <summary>
    /// Holds the DoorNotifyService reference given at construction and returns it from
    /// GetNotifyService.
    /// </summary>
    public class DoorNtServiceBinder : Binder
    {
        DoorNotifyService service;

        public DoorNtServiceBinder (DoorNotifyService service)
        {
            this.service = service;
        }
        public DoorNotifyService GetNotifyService ()
        {
            return service;
        }
    }
}
