/*
 * Shows the account menu inside a Home parent activity: a list of four entries that each open
 * another screen, plus a logout button. Home owns the current UserManager. This activity takes it
 * back from Home on every OnResume, serializes it into the "um" bundle key in OnSaveInstanceState,
 * and after recreation rebuilds it from that key and hands it to Home. Child screens get the user
 * either as the same serialized string or as separate credential extras. Profile values that come
 * back through OnActivityResult are written into the UserManager and pushed back to Home.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using System.Collections.Generic;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Activity (Label = "Me")]			
    public class Me : Activity
    {
        private const string TAG = "[ME]";
        /// <summary>
        /// The user state shown and changed by this screen. OnResume replaces it with Home's
        /// instance, so Home's copy wins whenever the activity returns to the foreground.
        /// </summary>
        private UserManager _um;
        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            SetContentView (Resource.Layout.melist);
            // A bundle only exists when Android recreates the activity. In that case _um is
            // rebuilt from the string written by OnSaveInstanceState, before OnResume runs.
            if(null != savedInstanceState)
            {
                string str_um = savedInstanceState.GetString("um");
                // A bundle without a usable "um" value ends creation with an exception; no
                // fallback user is built.
                if(String.IsNullOrEmpty(str_um)) {
                    Log.Error(APP.TAG, TAG + "fail create");
                    throw new ApplicationException("BOOM");
                }
                _um = new UserManager();
                _um.Restore(str_um);
                // The activity must be hosted by Home. Otherwise the cast gives null and the next
                // call throws a NullReferenceException.
                var home = this.Parent as Home;
                home.UpdateUserManager(_um);
            }
            try {
                // Each entry pairs a drawable with a label. The click handler below dispatches on
                // the same label text, so these strings must match the case labels exactly.
                var items = new List<Tuple<int,string>> {
                    new Tuple<int,string>(Resource.Drawable.me_doorrequest, "开门申请"),
                    new Tuple<int,string>(Resource.Drawable.mypermission,"我的权限"),
                    new Tuple<int,string>(Resource.Drawable.me_info,"个人信息"),
                    new Tuple<int,string>(Resource.Drawable.me_modify_passwd,"修改密码")
                };

                var meList = FindViewById<ListView>(Resource.Id.ListViewMe);
                meList.Adapter = new MeAdapter(this,items);
                // Dispatch relies on MeAdapter setting each row view's Tag to the row's label
                // text. A Tag that matches no case is only logged.
                meList.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) {
                    View v = e.View;
                    switch(v.Tag.ToString()) {
                        case "修改密码":
                        {
                            var intent = new Intent(this, typeof(ModifyPasswd));
                            // The password screen gets the mobile number and password as separate
                            // extras, not the serialized user.
                            intent.PutExtra("username",_um.UserMobile);
                            intent.PutExtra("password",_um.Password);
                            this.StartActivity(intent);
                            break;
                        }
                        case "个人信息":
                        {
                            var intent = new Intent(this, typeof(ModifyInfo));
                            intent.PutExtra("um",_um.ToString());
                            // Request code 1 marks the profile screen. OnActivityResult uses it to
                            // copy email, name and id number back into _um.
                            StartActivityForResult(intent, 1);
                            break;
                        }
                        case "我的权限":
                        {
                            var intent = new Intent(this, typeof(MyPermission));
                            intent.PutExtra("um",_um.ToString());
                            // Results for request code 4 fall through the switch in
                            // OnActivityResult, because it has no case for that code.
                            StartActivityForResult(intent, 4);
                            break;
                        }
                        case "开门申请":
                        {
                            var intent = new Intent(this,typeof(ApplyRequestActivity));
                            intent.PutExtra("um",_um.ToString());
                            this.StartActivity(intent);
                            break;
                        }
                        default:
                        {
                            Log.Error("ME", "没有该类型:" + v.ToString());
                            break;
                        }
                    }
                };
            } catch(SystemException e) {
                Log.Warn("ME WARN", e.Message);
            }

            var button = FindViewById<Button>(Resource.Id.buttonlogout);
            // Logging out clears the user first, then lets Home react, then brings the Login
            // activity to the front. ReorderToFront moves an existing Login instance in the task
            // to the front instead of stacking a new one.
            button.Click += delegate {
                _um.Quit();
                var home = this.Parent as Home;
                home.TriggerQuitEvent();
                var intent = new Intent(this, typeof(Login));
                intent.PutExtra("quit","CerrentUser");
                intent.AddFlags(ActivityFlags.ReorderToFront);
                this.StartActivity(intent);
            };
        }

        // Back to launcher
        public override bool OnKeyDown (Keycode keyCode, KeyEvent e)
        {
            // Back opens the launcher's home screen. Base handling is skipped for this key, so
            // this activity is not finished by it.
            if (keyCode==Keycode.Back) { 
                var home = new Intent(Intent.ActionMain);  
                home.AddFlags(ActivityFlags.NewTask);  
                home.AddCategory(Intent.CategoryHome);  
                this.StartActivity(home);
                return false;
            }

            return base.OnKeyDown (keyCode, e);
        }

        protected override void OnResume ()
        {
            // The user is re-read from Home before base.OnResume, so every later click uses Home's
            // current instance.
            _um = (this.Parent as Home).GetUserManager();
            base.OnResume ();
        }

        protected override void OnPause ()
        {
            base.OnPause ();
        }

        protected override void OnSaveInstanceState (Bundle outState)
        {
            // Stores the whole user as one string under "um". OnCreate reads it back through
            // UserManager.Restore.
            outState.PutString("um",_um.ToString());
            base.OnSaveInstanceState (outState);
        }

        protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult (requestCode, resultCode, data);
            // Cancelled or failed child screens leave _um untouched.
            if (resultCode == Result.Ok)
            {
                switch(requestCode) {
                    case 1:
                    {
                        // Email is always overwritten, even with a null or empty extra. Name and
                        // id number change only when the returned value is non-empty; for example,
                        // a blank UserName keeps the old name.
                        _um.SetEmail(data.GetStringExtra("Email"));
                        var name = data.GetStringExtra("UserName");
                        if(!String.IsNullOrEmpty(name)){
                            _um.SetName(name);
                        }
                        var idnumber = data.GetStringExtra("IdNumber");
                        if(!String.IsNullOrEmpty(idnumber)){
                            _um.SetID(idnumber);
                        }
                        var home = this.Parent as Home;
                        // The updated user is pushed back to Home, so the OnResume that follows
                        // reads these changes instead of older data.
                        home.UpdateUserManager(_um);
                        break;
                    }
                    // Same merge as case 1 but without the email field, plus a debug log of the
                    // resulting name and id number.
                    case 3:
                    {
                        var name = data.GetStringExtra("UserName");
                        if(!String.IsNullOrEmpty(name)){
                            _um.SetName(name);
                        }
                        var idnumber = data.GetStringExtra("IdNumber");
                        if(!String.IsNullOrEmpty(idnumber)){
                            _um.SetID(idnumber);
                        }
                        Log.Debug(APP.TAG,TAG + " name: "+_um.UserName + " IdNo. "+_um.IdNumber);
                        var home = this.Parent as Home;
                        home.UpdateUserManager(_um);
                        break;
                    }
                }
            }
        }
    }
}
