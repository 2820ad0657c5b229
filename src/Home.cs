/*
 * Hosts a four-tab home screen (Locker, Often, Notify, Me) and hands each tab's child activity the
 * current user as a serialized string under the "um" extra. OnCreate rebuilds the UserManager from
 * saved state or from the launching intent, then builds the tabs and keeps the title bar in step
 * with the selected tab. OnResume reads one-shot "login" and "switch" intent flags, which mark
 * Locker for reload and can jump to the NOTICE tab. Other code can enable or disable tabs, swap
 * the notification icon and replace the shared UserManager. OnSaveInstanceState writes the string
 * that OnCreate passes to Restore on recreation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using DoorAndroid.BL;
using DoorAndroid.BL.Managers;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Activity(Label = "Home", Theme = "@style/HomeTheme")]
    public class Home : TabActivity
    {
        /// <summary>
        /// Log prefix, placed after APP.TAG in OnResume and used alone as the tag in the tab-change
        /// handler.
        /// </summary>
        const string TAG = "[HOMEActivity]";
        // 保存当前用户
        private UserManager _um;

        /// <summary>
        /// 当退出时通知的函数
        /// </summary>
        public EventHandler eventQuit = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HomeActivity);

            // 获取Intent
            string str_um = "";
            string str_res = "";
            // On recreation only "um" is read; "login_index_res" is not saved, so str_res stays
            // empty and the HOME tab gets no such extra.
            if (null != savedInstanceState)
            {
                str_um = savedInstanceState.GetString("um");
            }
            else
            {
                str_um = this.Intent.GetStringExtra("um");
                str_res = Intent.GetStringExtra("login_index_res");
            }

            // The string is kept as well, because every tab receives the same serialized user as
            // its own "um" extra.
            _um = new UserManager();
            _um.Restore(str_um);

            // Each tab gets its own extras list; only HOME also gets "login_index_res", and only
            // when it is non-empty.
            List<Tuple<string, string>> extra = new List<Tuple<string, string>>();
            extra.Add(new Tuple<string, string>("um", str_um));
            if (!string.IsNullOrEmpty(str_res)) extra.Add(new Tuple<string, string>("login_index_res", str_res));
            // Tab order sets the indexes used elsewhere: HOME is 0, OFTEN 1, NOTICE 2 and INFO 3,
            // and OnResume and UpdateNotifyIco rely on NOTICE being index 2.
            CreateTab(typeof(Locker), "HOME", "", Resource.Layout.Tab_item_home, 0, extra);
            List<Tuple<string, string>> extra2 = new List<Tuple<string, string>>();
            extra2.Add(new Tuple<string, string>("um", str_um));
            CreateTab(typeof(Often), "OFTEN", "", Resource.Layout.Tab_item_often, 0, extra2);
            List<Tuple<string, string>> extra3 = new List<Tuple<string, string>>();
            extra3.Add(new Tuple<string, string>("um", str_um));
            CreateTab(typeof(Notify), "NOTICE", "", Resource.Layout.Tab_item_notify, 0, extra3);
            List<Tuple<string, string>> extra4 = new List<Tuple<string, string>>();
            extra4.Add(new Tuple<string, string>("um", str_um));
            CreateTab(typeof(Me), "INFO", "", Resource.Layout.Tab_item_me, 0, extra4);

            // Gives every tab indicator the same background after all four tabs have been added.
            for (int i = 0; i < TabWidget.TabCount; i++)
            {
                TabWidget.GetChildAt(i).SetBackgroundResource(Resource.Drawable.cssindexbgon);
            }

            // The initial title matches HOME because the first tab added is the one shown first.
            TextView title = FindViewById<TextView>(Resource.Id.titlebarname);

            title.Text = "首页";
            // e.TabId is the tag passed to CreateTab, so the cases must match those four strings;
            // any other id falls to the generic title.
            this.TabHost.TabChanged += new EventHandler<TabHost.TabChangeEventArgs>(
                           (sender, e) =>
                               {
                                   string tabName = e.TabId;
                                   Log.Debug(TAG, "changed id: "+tabName);
                                   switch (tabName)
                                   {
                                       case "HOME":
                                           title.Text = "首页";
                                           break;
                                       case "OFTEN":
                                           title.Text = "常用";
                                           break;
                                       case "NOTICE":
                                           title.Text = "通知";
                                           break;
                                       case "INFO":
                                           title.Text = "我的";
                                           break;
                                       default:
                                           title.Text = "标题";
                                           break;
                                   }
                               });
        }

        /// <summary>
        /// Does nothing when no handler is attached; handlers receive this activity as sender and
        /// null event args.
        /// </summary>
        public void TriggerQuitEvent()
        {
            if (null != eventQuit)
            {
                eventQuit(this, null);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A missing extra becomes a placeholder that never equals "true", so only an explicit
            // flag marks Locker for reload.
            string flag = Intent.GetStringExtra("login") ?? "Data not available";
            if ("true" == flag)
            {
                // The flag is cleared on the intent so a later resume of the same intent does not
                // trigger another reload.
                Intent.PutExtra("login", "false");
                Log.Debug(APP.TAG, TAG + "onResume need?" + Locker.IsNeedReload);
                Log.Debug(APP.TAG, TAG + "set need true");
                Locker.IsNeedReload = true;
            }

            // The same one-shot pattern: "notify" forces a reload and is then blanked so it acts
            // only once.
            flag = Intent.GetStringExtra("switch") ?? "Data not available";
            if ("notify" == flag)
            {
                Log.Debug(APP.TAG, TAG + "then switch");
                Log.Debug(APP.TAG, TAG + "set need true");
                Intent.PutExtra("switch", "");
                Locker.IsNeedReload = true;
                // Switches to NOTICE (index 2) only if that tab is enabled, so a tab turned off by
                // PreCheckEnableItems is not opened.
                if (TabWidget.GetChildAt(2).Enabled)
                {
                    TabWidget.GetChildAt(2).PerformClick();
                }
            }
        }

        /// <summary>
        /// list holds tab indexes, for example {1, 2}; every listed tab is enabled when
        /// verification passed and disabled otherwise. The work is posted with RunOnUiThread, so it
        /// can be called from a background callback.
        /// </summary>
        public void PreCheckEnableItems(int[] list, bool isVerifyPassed)
        {
            RunOnUiThread(() =>
            {
                for (int i = 0; i < list.Length; i++)
                {
                    if (isVerifyPassed)
                    {
                        // 验证通过
                        TabWidget.GetChildAt(list[i]).Enabled = true;
                    }
                    else 
                    {
                        // 验证不通过
                        TabWidget.GetChildAt(list[i]).Enabled = false;
                    }
                }
            }
            );
        }

        /// <summary>
        /// 建立一个标签
        /// </summary>
        /// <param name="activityType">活动BLOCK</param>
        /// <param name="tag">标签名</param>
        /// <param name="label">标签是否有标签</param>
        /// <param name="layoutId">标签布局资源id</param>
        Intent CreateTab(Type activityType, string tag, string label, int layoutId, int textId, List<Tuple<string, string>> extra)
        {
            // Only null is rejected; the empty string that OnCreate passes is accepted.
            if (label == null)
                throw new ArgumentNullException("label");

            Intent intent = new Intent(this, activityType);
            // Each tab content activity is started from this intent with the NewTask flag added.
            intent.AddFlags(ActivityFlags.NewTask);
            foreach (var s in extra)
            {
                // Entries with a null or empty key are skipped; values are passed through
                // unchanged.
                if (!string.IsNullOrEmpty(s.Item1))
                {
                    intent.PutExtra(s.Item1, s.Item2);
                }
            }

            // The tag becomes the tab id that TabChanged reports in e.TabId.
            var spec = this.TabHost.NewTabSpec(tag);
            View view = LayoutInflater.From(this).Inflate(layoutId, null);
            spec.SetIndicator(view);
            spec.SetContent(intent);
            this.TabHost.AddTab(spec);
            return intent;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Stores the user as _um.ToString(), the same string form that OnCreate later feeds to
            // UserManager.Restore.
            outState.PutString("um", _um.ToString());
            // 保存当前页面一道 Bundle中
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// 获得当前的用户manager
        /// </summary>
        /// <returns></returns>
        public UserManager GetUserManager()
        {
            return _um;
        }

        /// <summary>
        /// 更新最新的user manager
        /// 为了能达到同步的效果
        /// </summary>
        /// <param name="um"></param>
        public bool UpdateUserManager(UserManager um)
        {
            // mylocker is static, so this assignment is serialized across every Home instance, not
            // only this one.
            lock (mylocker)
            {
                _um = um;
            }

            return false;
        }

        public void ReloadNotify()
        {
        }

        /// <summary>
        /// A count above zero shows notice_main_w; zero or a negative count shows notice_main. It
        /// touches views directly and does not post to the UI thread, so the caller must already be
        /// on it.
        /// </summary>
        public void UpdateNotifyIco(int count)
        {
            ImageView img = TabWidget.GetChildAt(2).FindViewById<ImageView>(Resource.Id.iconnotify);
            if (count > 0)
            {
                img.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.notice_main_w));
            }
            else
            {
                img.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.notice_main));
            }
        }

        static object mylocker = new object();
    }
}
