/*
 * Runs an APK download as a bound service and relays its progress to one callback. A client binds,
 * registers an ICallbackResult through addCallback and calls startDownload. The binder runs
 * DownloadHelper.CreateDownloadTask, whose progress reports are posted as messages to the
 * service's CustomHandler, which forwards only rising percentages. The service's public fields are
 * the state that the binder, the handler and the download loop share.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using System.Threading;
using DoorAndroid.Helper;

namespace DoorAndroid {
	[Service]
	[IntentFilter(new String[]{"com.telvilin.DownloadService"})]
	public class DownloadService:Service {
		private const string TAG = "[DownloadService]";
		public const int NOTIFY_ID = 0;

		public DownloadServiceBinder binder;
		public CustomHandler mHandler;
		public bool serviceIsDestroy;
		public bool canceled;
		public int progress;
		public Thread downloadThread;
		public ICallbackResult callback;
		public int lastRate;

		public DownloadService() {
			mHandler = new CustomHandler(this);
		}

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			Log.Debug (TAG, "OnStartCommand");
			return base.OnStartCommand (intent, flags, startId);
		}

		public override IBinder OnBind (Intent intent)
		{
			Log.Debug (TAG, "是否执行了 onBind");

			// Each bind creates a new binder over the same service, so all binders share its
			// fields.
			binder = new DownloadServiceBinder (this);
			return binder;
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			serviceIsDestroy = true;

			Log.Debug (TAG, "OnDestroy");
		}

		public class CustomHandler:Handler {
			private DownloadService service;
			public CustomHandler(DownloadService service) {
				this.service = service;
			}

			public override void HandleMessage (Message msg)
			{
				base.HandleMessage (msg);

				switch (msg.What) {
				case 1:
					int rate = msg.Arg1;

					// A rate passes only if it is above the last forwarded one: with lastRate 40,
					// another 40 is dropped and 41 is forwarded, so the callback never sees a
					// repeat or a fall.
					if(rate >= (service.lastRate + 1)) {
						service.lastRate = rate;
						service.progress = rate;
						if (service.callback != null) {
							service.callback.OnBackResult(rate);
						}
					}

					break;
				}
			}
		}
	}

	public class DownloadUrlArgs:EventArgs {
		private string _url;

		public string Url {
			get {
				return _url;
			}
		}

		public DownloadUrlArgs(string url) {
			_url = url;
		}
	}

	public class DownloadServiceBinder:Android.OS.Binder {
		private const string TAG = "[DownloadServiceBinder]";
		private DownloadService service;

		public DownloadServiceBinder(DownloadService service) {
			this.service = service;
		}
			
		// A failure reaches the callback as the rate -1.
		async void StartDownloadHelper (object sender, EventArgs e)
		{
			try {
				string url = (e as DownloadUrlArgs).Url;

				if(string.IsNullOrEmpty(url))
					throw new ArgumentNullException("StartDownloadHelper url error");

				var progressReporter = new Progress<DownloadBytesProgress>();
				progressReporter.ProgressChanged += (s, args) => { 

					// PercentComplete is a fraction, so 1000 of 3000 bytes gives 33.33, which the
					// cast truncates to 33.
					int percent = (int) (100f * args.PercentComplete);

					Message msg = service.mHandler.ObtainMessage ();
					msg.What = 1;
					msg.Arg1 = percent;
					service.mHandler.SendMessage (msg);
				};

				// isCanceled goes in as a delegate, so a later Cancel is seen by the loop before
				// its next read.
				var bytesDownloaded = await DownloadHelper.CreateDownloadTask (url, progressReporter, isCanceled);

				Log.Debug (TAG, "Downloaded " + bytesDownloaded + " bytes");
			} catch (Exception ex) {
				Log.Warn (TAG, "Download failed: " + ex.Message);
				if (service.callback != null) {
					// Failures skip the handler, so -1 reaches the callback without the lastRate
					// check.
					service.callback.OnBackResult(-1);
				}
			}
		}

		public void startDownload(string url) {
			Log.Debug (TAG, "startDownload");

			// Resetting lastRate to 0 lets a second download's percentages through from the start
			// instead of dropping them until they pass the previous download's last value.
			service.canceled = false;
			service.lastRate = 0;
			service.progress = 0;
			downloadAPK (url);
		}

		private void downloadAPK(string url)
		{
			StartDownloadHelper (this, new DownloadUrlArgs(url));
		}

		public void Start() {
			Log.Debug (TAG, "Start");
		}

		public void Cancel() {
			service.canceled = true;
		}

		public int getProgress() {
			return service.progress;
		}

		public bool isCanceled() {
			return service.canceled;
		}
		
		public bool serviceIsDestroy() {
			return service.serviceIsDestroy;
		}
		
		public void cancelNotification() {
		}

		public void addCallback(ICallbackResult callback) {
			// Only one callback is held, and a later call replaces the earlier one.
			service.callback = callback;
		}

		public DownloadService GetService() {
			return service;
		}
	}
}
