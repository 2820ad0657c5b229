/*
 * An immutable snapshot of download progress, built by DownloadHelper after each chunk it reads.
 */
namespace DoorAndroid.Helper
{
	public class DownloadBytesProgress
	{
		public DownloadBytesProgress (string fileName, int bytesReceived, int totalBytes)
		{
			this.Filename    = fileName;
			this.BytesReceived = bytesReceived;
			this.TotalBytes    = totalBytes;
		}

		public int TotalBytes { get; private set; }
		public int BytesReceived { get; private set; }
		/// <summary>
		/// A fraction from 0 to 1, not a percentage: 1024 of 4096 bytes gives 0.25.
		/// </summary>
		public float PercentComplete { get { return (float)this.BytesReceived/(float)this.TotalBytes; } }
		public string Filename         { get; private set; }
		public bool IsFinished        { get { return this.BytesReceived == this.TotalBytes; } }
	}
}
