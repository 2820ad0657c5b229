/*
 * Streams a URL into download/kaka.apk on external storage in 4096-byte chunks. It reports the
 * running total after each chunk and checks the cancel delegate before each read. It returns the
 * number of bytes written.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace DoorAndroid.Helper
{
	public class DownloadHelper
	{
		public static readonly string FileName = "kaka.apk";
		public static readonly int BufferSize = 4096;

		public static async Task<int> CreateDownloadTask (string urlToDownload, IProgress<DownloadBytesProgress> progessReporter, Func<bool> isCanceled) 
		{
			var count = 0;
			int total_bytes = 0;

			WebClient wc = new WebClient();

			string sdPath = Android.OS.Environment.ExternalStorageDirectory + "/download/";
			string filePath = Path.Combine(sdPath, FileName);

			using (wc)
			using (Stream input = await wc.OpenReadTaskAsync (urlToDownload))
			{
				// FileMode.Create overwrites any earlier file at this path.
				using (Stream output = new FileStream (filePath, FileMode.Create))
				{
					var buffer = new byte[BufferSize];
					// int.Parse throws if the Content-Length header is absent, so the exception
					// leaves this method before any byte is copied.
					total_bytes = int.Parse (wc.ResponseHeaders[HttpResponseHeader.ContentLength]);

					// When cancelled, the loop leaves the partial file in place and returns the
					// count so far.
					while (!isCanceled ())
					{

						var bytes =  await input.ReadAsync (buffer, 0, buffer.Length);
						await output.WriteAsync (buffer, 0, bytes);

						// A zero-byte read marks the end of the stream; the zero-byte write before
						// it does nothing.
						if (bytes == 0)
						{

							await Task.Yield();
							break;
						}

						count += bytes;

						if (progessReporter == null)
							continue;

						var progress = new DownloadBytesProgress (urlToDownload, count, total_bytes);
						progessReporter.Report(progress);

					}
				}
			}

			return count;
		}
	}
}
