/*
 * Drives the account screens end to end through Device against the shared DoorServer:
 * registration, password recovery by emailed code, choosing an address, requesting an ID, and two
 * plain screens. Each step types or clicks by view id, then waits on screen text or a toast
 * through the Phone helpers, so a failure reports the screen or the toasts. Clicks that reach the
 * server go through ClickWhileServerWaits, which also asserts that the UI thread stays free while
 * the answer is held.
 */
using System.Linq;
using System.Threading;
using DoorAndroid.BL.Managers;
using StandIn;
using Xunit;

namespace DoorAndroid.Tests
{
    public class AccountTests : Phone
    {
        [Fact]
        public void Register()
        {
            Start(typeof(Login));
            Device.Click("btn_register");
            See("btreg");
            Device.Type("edphonenum", Mobile);
            Device.Type("edemail", "new@mail.example");
            // Mobile is the seeded account, so its well-formed number is still marked bad, and the
            // click below is refused with the input-error toast.
            See("imgcheckphonenum bg=cssimgbad");
            Device.Click("btreg");
            Toast("输入有误，请检查各项收入是否正确!");

            // With a fresh number both marks turn good, so the next failures come only from the
            // password fields: abc is too short, and abcdef against abcdeg is a mismatch.
            Device.Type("edphonenum", "13900000009");
            Device.Type("edpassword", "abc");
            See("imgcheckphonenum bg=cssimggood");
            See("imgcheckemail bg=cssimggood");
            Device.Type("edrepeatpawd", "abc");
            Device.Click("btreg");
            Toast("密码长度不能小于6");
            Device.Type("edpassword", "abcdef");
            Device.Type("edrepeatpawd", "abcdeg");
            Device.Click("btreg");
            Toast("重复输入密码不正确");
            Device.Type("edrepeatpawd", "abcdef");
            Assert.True(ClickWhileServerWaits("btreg"));
            Toast("13900000009注册成功");
            See("btn_login");
            // A successful registration stores VerifyUser as mobile:email and a ten-character UUID
            // in the option store.
            Assert.Equal("13900000009:new@mail.example", OptionManager.GetOption("VerifyUser").Content);
            Assert.Equal(10, OptionManager.GetOption("UUID").Content.Length);
            // Back on the filled form, the same registration again is refused, and says so.
            Device.Back();
            Device.Click("btreg");
            Toast("注册失败");
            // Restarting Login shows that the new account is accepted with the password abcdef.
            Start(typeof(Login));

            Device.Type("ed_username", "13900000009");
            Device.Type("ed_password", "abcdef");
            Device.Click("btn_login");
            See("\"首页\"");
        }

        [Fact]
        public void FindPassword()
        {
            Start(typeof(Login));
            Device.Click("btn_forget_passwd");
            Device.Click("btnSend");
            Toast("请输入有效邮箱地址");
            Device.Type("EditEmail", "nobody@mail.example");
            Device.Click("btnSend");
            // An unknown address gives a second toast, and only the toast count is checked here.
            Assert.True(Device.WaitFor(() => Device.Toasts.Count == 2, 5000));
            Device.Type("EditEmail", "user1@mail.example");
            Assert.True(ClickWhileServerWaits("btnSend"));
            Toast("发送验证码成功，请登录查收");
            // The wrong code always differs from the real one: it is 000000, or 111111 when the
            // server sent 000000. Its rejection is the fourth toast.
            var code = Server.CodeOf("user1@mail.example");
            Device.Type("EditTextVerifyCode", code == "000000" ? "111111" : "000000");
            Device.Click("btnVerify");
            Assert.True(Device.WaitFor(() => Device.Toasts.Count == 4, 5000));
            Device.Type("EditTextVerifyCode", code);
            Assert.True(ClickWhileServerWaits("btnVerify"));
            See("EditPassword1");
            Device.Type("EditPassword1", "newpass");
            Device.Type("EditPassword2", "newpas");
            Device.Click("btnSend");
            Toast("两次输入不相等");
            Device.Type("EditPassword2", "newpass");
            Assert.True(ClickWhileServerWaits("btnSend"));
            See("btn_login");
            LogIn(Mobile, "newpass");
        }

        /// <summary>Clicks until the dialog the button opens (once the server has answered) is up.</summary>
        static void Choose(string button, string title, string item, bool serverWaits = false)
        {
            // After the button appears, it is clicked up to 50 times, 100 ms apart, until a
            // TextView with the dialog title shows. If the title never appears, the loop just ends
            // and the item click fails.
            Assert.True(Device.WaitFor(() => Device.Screen().Contains(button), 5000));
            for (int i = 0; i < 50 && !Device.Screen().Contains("TextView \"" + title + "\""); i++)
            {
                Device.Click(button);
                Thread.Sleep(100);
            }
            if (serverWaits) Assert.True(ClickWhileServerWaits(item));
            else Device.Click(item);
        }

        [Fact]
        public void SelectAddress()
        {
            Start(typeof(SelectAddressActivity), "um", new UserManager(Mobile, Password).ToString());
            Device.Click("btn_address_followth");
            Toast("请选择小区");
            Choose("btn_address_provice", "省份", "广东省");
            Choose("btn_address_city", "城市", "深圳市");
            Choose("btn_address_town", "区/县", "南山区");
            Choose("btn_address_village", "小区", "海景苑");
            Assert.Contains("btn_address_village \"海景苑\"", Device.Screen());
            // Changing the province puts the village button back to its placeholder, so a village
            // has to be chosen again.
            Choose("btn_address_provice", "省份", "北京市");
            Assert.Contains("btn_address_village \"小区\"", Device.Screen());
            Choose("btn_address_city", "城市", "市辖区");
            // This choice goes to the server, so the item is clicked through
            // ClickWhileServerWaits.
            Choose("btn_address_town", "区/县", "朝阳区", true);
            Choose("btn_address_village", "小区", "望京家园");
            Assert.True(ClickWhileServerWaits("btn_address_followth"));
            See("spinner_area");
            Assert.True(Device.WaitFor(() => Device.Screen().Contains("\"东大门\""), 5000));
            // After following, the home screen lists the first community's gate. Picking spinner
            // entry 2 switches to the newly followed village.
            Device.Pick("spinner_area", 2);
            See("\"望京家园\"");
        }

        [Fact]
        public void RequestId()
        {
            Start(typeof(RequestIDActivity), "um", new UserManager(Mobile, Password).ToString());
            Device.Click("btn_request");
            Toast("请输入有效ID值");
            Device.Type("ed_id", "440301198503033456");
            Assert.True(ClickWhileServerWaits("btn_request"));
            Toast("申请成功");
            // The second request, with 123, is expected to get the retry toast, not the invalid-ID
            // toast seen for the empty field.
            Device.Type("ed_id", "123");
            Device.Click("btn_request");
            Toast("请稍候重试");
        }

        [Fact]
        public void FreeUuidNamesTheEmail()
        {
            Start(typeof(FreeUUIDActivity), "email", "user1@mail.example");
            // The email extra must appear word for word inside the note text.
            See("txt_note \"您在新手机登录咔咔开门，我们已发送解绑链接到您的注册邮箱user1@mail.example请您登录邮箱解绑手机\"");
        }

        [Fact]
        public void ProgressDialog()
        {
            Start(typeof(ProgressDialogScreen));
            See("\"登入中...\"");
            See("\"请稍候\"");
        }
    }
}
