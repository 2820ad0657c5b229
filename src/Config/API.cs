/*
 * Relative endpoint paths for the server's REST API, split between /api/lock and /api/user. Each
 * is passed to fxUtil.DoRestfulAsync together with the user's mobile and password, an optional
 * form dictionary and the HTTP method. For example, the address screen GETs ADDRESS, POSTs a
 * district id to COMMUNITYS, POSTs CommunityId to REVIEWINFO and then GETs INDEX.
 */
namespace DoorAndroid.Config
{
    // <summary>
    // 接口名列表
    // </summary>
    public static class API
    {
        public const string VERSION = "/api/lock/version";                      // 检测版本
        public const string REG = "/api/user/reg";                              // 注册
        /// <summary>
        /// Once its reply has a non-null data member, the address screen passes the raw reply to
        /// Home under the login_index_res extra.
        /// </summary>
        public const string INDEX = "/api/lock/auth";                           // 登陆并获取首页信息，含门禁
        public const string APPLYCOMMUNITYINFO = "/api/lock/communityInfo";     // 提交业主的社区认证及登录信息
        /// <summary>
        /// Takes the form field CommunityId; the reply's boolean success decides whether INDEX is
        /// requested next, and its message is shown on failure.
        /// </summary>
        public const string REVIEWINFO = "/api/lock/Check";                     // 根据社区ID记住社区并查看业主的审核进度
        public const string PROGRESS = "/api/lock/progress";                    // 进度查询. 可匿名
        public const string PASSWORD = "/api/user/updatePassword";              // 修改密码
        public const string INFORMATION = "/api/user/updateInfo";               // 修改基本资料
        public const string NOTIFYS = "/api/lock/communityNotice";              // 小区通知列表。post参数为communityid
        public const string PERNOTIFY = "/api/lock/communityNoticeInfo";        // 小区通知内容。get参数为通知的ID
        public const string CHECKMOBILE = "/api/user/checkMobile";              // 查手机号是否可用
        public const string CHECKEMAIL = "/api/user/checkEmail";                // 查邮箱是否可用
        public const string OPENDOOR = "/api/lock/open";                        // 开门
        public const string VERIFYCODE = "/api/lock/verifycode";                // 生成二维码
        public const string CONTACT = "/api/lock/contact";                      // 联系物业
        public const string DOWNINFO = "/api/user/info";                        // 下载信息
        public const string DELVERICATION = "/api/user/cancelVerification";     // 解绑社区
        public const string PAY = "/api/user/pay";                              // 支付
        public const string UPDATEVERSION = "/api/lock/droidVersion";           // 下载更新的App版本
        public const string SENDCODEEMAIL = "/api/lock/sendCodeEmail";          // 发送验证码到邮箱
        public const string VERIFYEMAIL = "/api/lock/verifyEmail";              // 点击邮箱链接验证
        public const string NEWPASSWORD = "/api/lock/newPassword";              // 填写密码
        public const string AUTHORITY = "/api/user/authority";                  // 物业管理员更新分享的设置
        public const string LOGIN = "/api/user/login";                          // 登录
        /// <summary>
        /// Answers with one flat data.district array of nodes with id, name and parentid, where
        /// parentid 0 marks a province; the address screen rebuilds the levels from these links.
        /// </summary>
        public const string ADDRESS = "/api/lock/districs";                     // 请求地址级联结构（省份、城市、区/县）
        /// <summary>
        /// Takes the district id as form field id and answers in the same data.district shape, with
        /// name and id per community.
        /// </summary>
        public const string COMMUNITYS = "/api/lock/communitys";                // 根据城区获取小区
        public const string ADDCHILD = "/api/user/addChild";                    // 管理员分享给孩子账号
        public const string DELETECHILD = "/api/user/deleteChild";              // 管理员删除孩子账号
        public const string UNLOCKMOBILE = "/api/lock/unlockMobile";            // 电话开门
    }
}
