/*
 * Launcher activity that picks the first screen from a stored tips counter. It shows the splash
 * pages while the counter is above zero and Login once the counter reaches zero.
 */
using System;
using Android.App;
using Android.Util;
using ViewPagerIndicator;
using Android.OS;
using DoorAndroid.BL;
using DoorAndroid.BL.Managers;
using DoorAndroid.Config;

namespace DoorAndroid
{
    [Activity (Label = "咔咔开门"
        , Theme = "@android:style/Theme.NoTitleBar"
		, MainLauncher = true)]
	public class Main : Activity
	{
        const string TAG = "[MAIN_ACTIVITY]";
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Log.Debug(APP.TAG, TAG + "start");

            try
            {
                Option tipsOption = OptionManager.GetOption(APP.TIPS);
                // On first launch the option is created with APP.CNTTIPS and the splash is shown
                // without a decrement. With CNTTIPS set to 2, launches one to three show the
                // splash and launch four opens Login.
                if (tipsOption == null)
                {
                    tipsOption = new Option();
                    tipsOption.KEY = APP.TIPS;
                    tipsOption.Content = APP.CNTTIPS+"";
                    OptionManager.SaveOption(tipsOption);
                    this.StartActivity(typeof(CirclePageSnap));
                }
                else
                {
                    // Empty content starts no activity at all; only a warning is logged.
                    if (!string.IsNullOrEmpty(tipsOption.Content))
                    {
                        // int.Parse throws FormatException or OverflowException on bad content.
                        // Both derive from SystemException, so the catch below logs them and no
                        // screen is started.
                        int tipCount = int.Parse(tipsOption.Content);
                        Log.Debug(APP.TAG, TAG + "count:" + tipCount);
                        if (tipCount > 0)
                        {
                            tipCount--;
                            tipsOption.Content = tipCount+"";
                            OptionManager.SaveOption(tipsOption);
                            this.StartActivity(typeof(CirclePageSnap));
                        }
                        else
                            this.StartActivity(typeof(Login));
                    }
                    else
                        Log.Warn(APP.TAG, TAG + "tips content empty");
                }
            }
            catch (SystemException ex)
            {
                Log.Error (APP.TAG, TAG + ex.Message);
            }

		}
	}
}
