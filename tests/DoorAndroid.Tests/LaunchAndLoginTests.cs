/*
 * Covers start-up and login through the UI: the intro pager and its TIPS option, login failures
 * and the home screen's community switcher, opening doors with password prompts and payment, and
 * logging out. Within a test, Device.Reset restarts the app while the intro progress and the last
 * username carry over.
 */
using System.Linq;
using DoorAndroid.BL.Managers;
using StandIn;
using Xunit;

namespace DoorAndroid.Tests
{
    public class LaunchAndLoginTests : Phone
    {
        [Fact]
        public void IntroTwiceThenLogin()
        {
            // TIPS is cleared so that the first launch counts as a first run.
            var tips = OptionManager.GetOption("TIPS");
            if (tips != null) OptionManager.DeleteOption(tips.ID);

            Device.Launch();
            See("img=a");
            Device.Pick("viewpagerXML", 2);
            See("img=go");
            // The go image is clicked by the #N handle that NumberOf finds.
            Device.Click(NumberOf("img=go"));
            See("btn_login");
            // The intro shows on two launches: TIPS is 1 after the first and 0 after the second,
            // and the third launch goes straight to login.
            Assert.Equal("1", OptionManager.GetOption("TIPS").Content);

            Device.Reset();
            Device.Launch();
            See("viewpagerXML");
            Assert.Equal("0", OptionManager.GetOption("TIPS").Content);

            Device.Reset();
            Device.Launch();
            See("btn_forget_passwd");
        }

        [Fact]
        public void LogInShowsHomeWithTheUsersDoors()
        {
            Start(typeof(Login));
            Device.Type("ed_username", Mobile);
            Device.Type("ed_password", "");
            Device.Click("btn_login");
            Toast("请输入用户名和密码");
            Device.Type("ed_password", "wrong");
            Device.Click("btn_login");
            // A wrong password gives a second toast that mentions the password. Its exact text is
            // not checked.
            Assert.True(Device.WaitFor(() => Device.Toasts.Count == 2, 5000));
            Assert.Contains("密码", Device.Toasts[1]);

            Device.Type("ed_password", Password);
            Device.Click("btn_login");
            See("\"首页\"");
            var screen = Device.Screen();
            foreach (var tab in new[] { "常用", "通知", "我的" }) Assert.Contains("\"" + tab + "\"", screen);
            See("\"阳光花园\"");
            See("\"1单元车库门\"");
            Assert.Contains("\"东大门\"", Device.Screen());

            // Entry 1 of spinner_area switches to the second community, whose doors replace the
            // first's.
            Device.Pick("spinner_area", 1);
            See("\"翠湖小区\"");
            See("\"南大门\"");
            Assert.DoesNotContain("\"东大门\"", Device.Screen());
            See("\"2单元门\"");
            Assert.DoesNotContain(Device.Log, l => l.Contains("startDownload")); // the seed's version is the app's own

            Device.Reset();
            Start(typeof(Login));
            // After Reset, the login form comes back with the last username filled in.
            Assert.Contains("ed_username \"" + Mobile + "\"", Device.Screen());
        }

        [Fact]
        public void OpenADoorAskForThePasswordAndPay()
        {
            LogIn();
            See("\"1单元门\"");
            // The first click on this door opens it at once. The later clicks ask for the login
            // password and open it only when that password is right.
            System.Threading.Thread.Sleep(600);
            Device.Click(ButtonBefore("1单元门"));
            Toast("打开1单元门成功");

            System.Threading.Thread.Sleep(1100);
            Device.Click(ButtonBefore("1单元门"));
            See("请输入登录密码");
            Device.Type("#2", "bad");
            Device.Click("确定");
            Toast("密码错误");

            System.Threading.Thread.Sleep(1100);
            Device.Click(ButtonBefore("1单元门"));
            See("请输入登录密码");
            Device.Type("#2", Password);
            Device.Click("确定");
            Assert.True(Device.WaitFor(() => Device.Toasts.Count(t => t == "打开1单元门成功") == 2, 5000));

            // Until payment, the gate's left button has the disabled background. Clicking it
            // offers to activate all locks, and confirming pays on the server and switches the
            // background to normal.
            Assert.Contains("bg=kuso_btn_left_disable", Device.Screen());
            System.Threading.Thread.Sleep(600);
            Device.Click(ButtonBefore("东大门"));
            See("激活全部门锁");
            Assert.True(ClickWhileServerWaits("确定"));
            Toast("激活成功");
            Assert.True(Server.IsPaid(Mobile));
            Assert.True(Device.WaitFor(() => Device.Screen().Contains("bg=kuso_btn_left_normal"), 5000));

            // paid on another phone: the gate opens, and the reload shows it enabled
            Server.Reset();
            LogIn();
            // The payment goes through fxUtil.DoRestful rather than the UI, after the door list
            // has loaded with the gate unpaid.
            fxUtil.DoRestful(Mobile, Password, "/api/user/pay", new System.Collections.Generic.Dictionary<string, string> { { "id", "101" } }, RestSharp.Method.POST);
            System.Threading.Thread.Sleep(600);
            Device.Click(ButtonBefore("东大门"));
            Toast("打开东大门成功");
            Assert.True(Device.WaitFor(() => Device.Screen().Contains("bg=kuso_btn_left_normal"), 5000));
        }

        [Fact]
        public void LogOutKeepsTheProfile()
        {
            LogIn();
            Device.Pick("spinner_area", 1);
            See("\"南大门\"");
            Device.Click("我的");
            See("buttonlogout");
            Device.Click("buttonlogout");
            See("btn_login");
            // The password field's screen line is split on quotes, and the second piece, its text,
            // must be empty after logout.
            Assert.Equal("", Device.Screen().Split('\n').First(l => l.Contains("ed_password")).Split('"')[1]);

            // Logging in again brings back the community chosen before logout.
            LogIn();
            See("\"翠湖小区\"");
        }
    }
}
