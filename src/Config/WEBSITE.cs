/*
 * Server base locations, the app version string and two review-progress status labels.
 */
namespace DoorAndroid.Config
{
    public static class WEBSITE
    {
        public const string VERSION = "1.0";

        public const string VERSIONCHECKWEBSITE = "http://updates.example:9091";

        public const string DOMAIN = "http://www.door-app.example";

        public const string PROGRESSPASS = "物业审核通过";
        public const string PROGRESSUNKNOW = "审核中";
    }
}
