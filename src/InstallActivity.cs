/*
 * Opens the system package installer for an APK named by the name extra inside the external
 * download folder, then ends the process.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Java.IO;
using Android.Support.V4.App;

namespace DoorAndroid
{
	[Activity (Label = "InstallActivity")]
	public class InstallActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			String name = Intent.GetStringExtra("name");
			if(!string.IsNullOrEmpty(name))
			{
				InstallApk (name);
			}
		}

		private void InstallApk (string name)
		{
			var sdPath = Android.OS.Environment.ExternalStorageDirectory + "/download/";
			var basePath = System.IO.Path.GetFullPath(sdPath);
			var filePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(sdPath, name));
			// Both paths are made absolute, so a name such as ../x.apk that resolves outside the
			// folder fails the prefix test, and a name that resolves to the folder itself fails
			// the length test. In either case nothing is launched.
			if (!filePath.StartsWith(basePath, StringComparison.Ordinal) || filePath.Length == basePath.Length)
				return;
			var intent = new Intent (Intent.ActionView);
			intent.SetDataAndType (Android.Net.Uri.FromFile (new Java.IO.File (filePath)), "application/vnd.android.package-archive");
			intent.SetFlags (ActivityFlags.NewTask);

			StartActivity (intent);

			// This ends the whole app process right after the installer intent is sent.
			System.Environment.Exit (0);
		}
	}
}
