/*
 * Checks business-layer rules without screens: the option store's insert, update, lookup and
 * delete, UserManager validation and persistence, the CPTaskManager singleton, DoorException
 * codes, and how DoorNotifyService and DownloadService handle messages. Replies and Callback
 * collect what the services send back so the test thread can assert on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using DoorAndroid.BL;
using DoorAndroid.BL.Managers;
using DoorAndroid.FxService;
using StandIn;
using Xunit;

namespace DoorAndroid.Tests
{
    public class RuleTests : Phone
    {
        [Fact]
        public void OptionsInsertUpdateFindAndDelete()
        {
            Assert.Null(OptionManager.GetOption("absent"));
            var option = new Option { KEY = "k", Content = "1" };
            // An insert returns 1 and sets ID. Updating the same object returns its ID instead.
            int inserted = OptionManager.SaveOption(option);
            Assert.Equal(1, inserted);
            Assert.NotEqual(0, option.ID);
            option.Content = "2";
            Assert.Equal(option.ID, OptionManager.SaveOption(option));
            Assert.Single(OptionManager.GetOptions());
            Assert.Equal("2", OptionManager.GetOption("k").Content);
            Assert.Equal("k", OptionManager.GetOption(option.ID).KEY);
            // fxUtil.SaveOption works by key: an existing key is updated in place, and a new key
            // adds a row.
            fxUtil.SaveOption("k", "3");
            fxUtil.SaveOption("other", "4");
            Assert.Equal("3", OptionManager.GetOption(option.ID).Content);
            Assert.Equal(1, OptionManager.DeleteOption(option.ID));
            // Deleting the same ID again returns 0 rather than throwing.
            Assert.Equal(0, OptionManager.DeleteOption(option.ID));
            Assert.Null(OptionManager.GetOption("k"));
            Assert.Equal("4", OptionManager.GetOption("other").Content);
        }

        [Fact]
        public void UserManagerRules()
        {
            var um = new UserManager();
            Assert.Throws<ApplicationException>(() => um.Init("", "x"));
            Assert.Throws<ApplicationException>(() => um.Init(Mobile, null));
            // Save refuses a UserManager that was never initialized.
            Assert.False(new UserManager().Save());

            um.Init(Mobile, Password);
            um.SetCommunity("2", "翠湖小区");
            um.SetCommunityIndex(1);
            um.SetEmail("user1@mail.example");
            Assert.True(um.Save());
            // Load fills in the stored community fields but keeps the password the object was
            // built with.
            var loaded = new UserManager(Mobile, "other");
            loaded.Load();
            Assert.Equal("翠湖小区", loaded.CommunityName);
            Assert.Equal(1, loaded.CommunityIndex);
            Assert.Equal("other", loaded.Password);

            var restored = new UserManager();
            // ToString and Restore carry the password and the community id, but not LoginName.
            restored.Restore(um.ToString());
            Assert.Equal(Password, restored.Password);
            Assert.Equal("2", restored.CommunityId);
            Assert.Null(restored.LoginName);

            // Quit leaves the user valid but logged out, with Email cleared to an empty string.
            um.Quit();
            Assert.True(um.IsValid);
            Assert.False(um.IsLogined);
            Assert.Equal("", um.Email);

            Assert.Throws<ArgumentException>(() => um.SetPhone("123"));
            Assert.Throws<ArgumentException>(() => um.SetEmail("nomail"));
            Assert.Throws<ArgumentException>(() => um.SetID(""));
            Assert.Throws<ArgumentException>(() => um.SetName(null));
            Assert.Throws<ArgumentNullException>(() => um.SetCommunity("", "x"));
            Assert.Throws<ArgumentNullException>(() => um.SetUnitName(""));
        }

        [Fact]
        public void PendingChecksAndErrorCodes()
        {
            var tasks = CPTaskManager.Instance;
            // The singleton outlives single tests, so it is cleaned before and after use.
            tasks.Clean();
            tasks.Add(new CPTask { CommunityID = "1", UnitName = "1单元" });
            tasks.Add(new CPTask { CommunityID = "1", UnitName = "1单元" });
            tasks.Add(new CPTask { CommunityID = "1", UnitName = "2单元" });
            Assert.True(tasks.Contains("1", "1单元"));
            Assert.False(tasks.Contains("2", "1单元"));
            // RemoveAll drops both duplicate entries for the pair, which leaves only the 2单元 task.
            tasks.RemoveAll("1", "1单元");
            Assert.Equal(1, tasks.Count);
            Assert.Same(tasks, CPTaskManager.Instance);
            tasks.Clean();

            Assert.Equal(0x1008, new DoorException(ERR.AUTH).ErrorCode);
            Assert.Equal(7, new DoorException(7, "m").ErrorCode);
            Assert.Equal("m", new DoorException(ERR.INDEX, "m").Message);
        }

        class Replies : Handler
        {
            public readonly List<Message> Got = new List<Message>();
            /// <summary>
            /// Messages are added on the handler's thread while the test thread reads Got, so
            /// access is locked.
            /// </summary>
            public override void HandleMessage(Message msg) { lock (Got) Got.Add(msg); }
        }

        [Fact]
        public void ServicesHandleTheirMessages()
        {
            var replies = new Replies();
            var service = new DoorNotifyService();
            var messenger = new Messenger(service.OnBind(null));
            var msg = Message.Obtain();
            msg.What = DoorNotifyService.MSG_CHANGE_COMMUNITY;
            msg.ReplyTo = new Messenger(replies);
            msg.Data.PutString("UserMobile", Mobile);
            msg.Data.PutString("Password", Password);
            msg.Data.PutString("CommunityId", "1");
            messenger.Send(msg);
            Assert.True(Device.WaitFor(() => replies.Got.Count == 1, 5000));
            Assert.Equal("3", replies.Got[0].Data.GetString("notify_count"));
            // The reply carries the count as a string, and the service keeps the same count for
            // GetCount.
            Assert.Equal(3, service.GetCount());

            var other = Message.Obtain();
            other.What = 5;
            // Neither an unknown What nor a request with a wrong password sends a reply, so after
            // WaitIdle there is still just one.
            messenger.Send(other);
            msg = Message.Obtain();
            msg.What = DoorNotifyService.MSG_CHANGE_COMMUNITY;
            msg.Data.PutString("UserMobile", Mobile);
            msg.Data.PutString("Password", "wrong");
            msg.Data.PutString("CommunityId", "1");
            messenger.Send(msg);
            Device.WaitIdle();
            Assert.Single(replies.Got);

            var download = new DownloadService();
            var rates = new List<int>();
            download.callback = new Callback(rates);
            // Only rises are reported: 0 is dropped, 5 is reported, the repeated 5 and the lower 3
            // are skipped, and 100 is reported.
            foreach (var rate in new[] { 0, 5, 5, 3, 100 })
            {
                var m = download.mHandler.ObtainMessage();
                m.What = 1;
                m.Arg1 = rate;
                download.mHandler.SendMessage(m);
            }
            Device.WaitIdle();
            Assert.Equal(new[] { 5, 100 }, rates);
        }

        class Callback : ICallbackResult
        {
            readonly List<int> _rates;
            public Callback(List<int> rates) { _rates = rates; }
            public void OnBackResult(object result) { _rates.Add((int)result); }
        }
    }
}
