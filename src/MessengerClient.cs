/*
 * Holds only a log tag and an empty constructor.
 */
using Android.OS;

namespace DoorAndroid
{
	public class MessengerClient
	{
        private const string TAG = "[MessengerClient]";
		public MessengerClient ()
		{

		}
	}
}
