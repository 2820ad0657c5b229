/*
 * Shared app constants: timing intervals, limits, prompt text and the log tag.
 */
namespace DoorAndroid.Config
{
    public static class APP
    {
        public const string ApkName = "kaka";       // the apk name
        public const long DELAYMSEC = 500L;         // 启动后的延迟  
        public const int CHECKSEC = 30;             // 轮询间隔时间
        public const int NOTIFYDELAYMINS = 10;      // 通知轮询时间
        public const int DOORDELAY = 1000;          // 敲门间隔
        public const string COSTTIPS = "激活全部门锁需要一次性支付20元,是否同意从下个月的物业管理费中收取,点击确定后自动激活.";
        public const string TIPS = "TIPS";
        public const int CNTTIPS = 1;               // 未缴费提醒次数
        /// <summary>
        /// The address screen writes its errors under this tag, prefixed by its own tag.
        /// </summary>
        public const string TAG = "DoorDroid";
        public const int MAXCHILDCOUNT = 5;         // 孩子最多数量
        public const int LIMITCLICKDOOR = 60;
    }
}
