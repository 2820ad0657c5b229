/*
 * Shows the user's phone, email, name and id number as read-only fields and returns them to the
 * caller when the confirm button is pressed. On first creation the values come from the serialized
 * UserManager passed as the "um" extra. After recreation they come from the bundle written by
 * OnSaveInstanceState. The confirm handler sends the fields back under the keys
 * Me.OnActivityResult reads for request code 1.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using RestSharp;
using System.Json;
using System;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Android;
using Android.Text;
using Android.Util;
using Android.Runtime;
using DoorAndroid.Config;

namespace DoorAndroid
{
	[Activity(Label ="ModifyInfo", Theme = "@android:style/Theme.NoTitleBar")]			
    public class ModifyInfo : Activity
    {
        private const string TAG = "[MODIFYINFO]";
        private UserManager _um;
        string UserMobile;
        string Email;
        string UserName;
        string IdNumber;
        string Password;
        /// <summary>
        /// Set in OnCreate.
        /// </summary>
        private DateTime old_datetime;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.old_datetime = DateTime.Now;
            base.OnCreate(savedInstanceState);
            SetContentView (Resource.Layout.modifyInfo);
            // These extras are read first, but both branches below overwrite all five fields, so
            // they never affect what is shown.
            UserMobile = Intent.GetStringExtra("UserMobile");
            Email = Intent.GetStringExtra("Email");
            UserName = Intent.GetStringExtra("UserName");
            IdNumber = Intent.GetStringExtra("IdNumber");
            Password = Intent.GetStringExtra("Password");
            // A fresh launch must carry "um". Without it, creation fails with an exception instead
            // of showing empty fields.
            if(null == savedInstanceState)
            {
                // form um
                string str_um = this.Intent.GetStringExtra("um");
                if(String.IsNullOrEmpty(str_um)) {
                    Log.Error(APP.TAG, TAG + "fail create");
                    throw new ApplicationException("BOOM");
                }
                _um = new UserManager();
                _um.Restore(str_um);
                UserMobile = _um.UserMobile;
                Email = _um.Email;
                UserName = _um.UserName;
                IdNumber = _um.IdNumber;
                Password = _um.Password;
            }
            else
            {
                // Keys skipped by OnSaveInstanceState come back as null here. The display code
                // below then leaves those fields blank.
                UserMobile = savedInstanceState.GetString("UserMobile");
                Email = savedInstanceState.GetString("Email");
                UserName = savedInstanceState.GetString("UserName");
                IdNumber = savedInstanceState.GetString("IdNumber");
                Password = savedInstanceState.GetString("Password");
            }
            var txt_phone = FindViewById<EditText>(Resource.Id.txtPW_phone);
            var txt_email = FindViewById<EditText>(Resource.Id.txtPW_email);
            var txt_name = FindViewById<EditText>(Resource.Id.txtPW_name);
            var txt_idnumber = FindViewById<EditText>(Resource.Id.txtPW_id);
            var btn_cancel = FindViewById<Button>(Resource.Id.ModifyCancelBtn);
            var btn_confirm= FindViewById<Button>(Resource.Id.ModifyConfirmBtn);
            // Only non-empty values are written into the fields, so a missing value keeps the
            // layout's default text.
            if(!String.IsNullOrEmpty(UserMobile))
                txt_phone.Text = UserMobile;
            if(!String.IsNullOrEmpty(Email))
                txt_email.Text = Email;
            if(!String.IsNullOrEmpty(UserName))
                txt_name.Text = UserName;
            if(!String.IsNullOrEmpty(IdNumber))
                txt_idnumber.Text = IdNumber;

            // Each field gets its own transformation method. This changes how the text is drawn
            // but not the stored text.
            txt_phone.TransformationMethod = new HiddenPhoneTransformationMethod();
            txt_email.TransformationMethod = new HiddenEmailTransformationMethod();
            txt_idnumber.TransformationMethod= new HiddenIdTransformationMethod();
            txt_name.TransformationMethod= new HiddenNameTransformationMethod();
            // All four fields are disabled, so the values sent back on confirm are always the ones
            // loaded above.
            txt_phone.Enabled = false;
            txt_email.Enabled = false;
            txt_idnumber.Enabled = false;
            txt_name.Enabled=false;

            btn_cancel.Text = "";

            // Returns all values with Result.Ok. Name and id number are added only when non-empty,
            // and the caller treats a missing extra as "keep the old value".
            btn_confirm.Click += delegate
            {
                var intent = new Intent();
                intent.PutExtra("UserMobile",UserMobile);
                intent.PutExtra("Email",Email);
                if(!String.IsNullOrEmpty(UserName))
                    intent.PutExtra("UserName",UserName);
                if(!String.IsNullOrEmpty(IdNumber))
                    intent.PutExtra("IdNumber",IdNumber);
                intent.PutExtra("Password",Password);
                SetResult(Result.Ok,intent);
                Finish();
            };
        }

        void Alert(string msg)
        {
            Toast.MakeText(this,msg,ToastLength.Short).Show();
        }

        protected override void OnSaveInstanceState (Bundle outState)
        {
            // Mirrors the confirm result: name and id number are stored only when non-empty, so
            // after restore they read back as null.
            outState.PutString ("UserMobile", UserMobile);     
            outState.PutString ("Email", Email);     
            if(!String.IsNullOrEmpty(UserName))
                outState.PutString ("UserName", UserName);
            if(!String.IsNullOrEmpty(IdNumber))
                outState.PutString ("IdNumber", IdNumber);
            outState.PutString ("Password", Password);
            // This calls requires the extra OnSaveInstanceState bundle as
            // parameter
            base.OnSaveInstanceState (outState);
        }
    }
}
