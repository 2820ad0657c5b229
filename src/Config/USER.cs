/*
 * Named string keys for user-related values such as the last username, password and a UUID.
 */
namespace DoorAndroid.Config
{
    public static class USER
    {
        public const string OPKVERIFYUSER = "VerifyUser";
        public const string LASTUSERNAME = "LastUsername";
        public const string LASTPASSWORD = "LastPassword";
        public const string TMP = "TMP";
        public const string TASK = "TASK";
        public const string UUID = "UUID";
    }
}
