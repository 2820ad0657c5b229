/*
 * Drives the app's tab pages and its personal section end to end through the simulated phone the
 * class inherits, checking screen text, toasts, outside intents and server state. Each test logs
 * in first, then moves by clicking visible labels or view ids and waits up to 5000 ms for the
 * expected result. Repeated clicks on the same button are preceded by a 600 ms pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using StandIn;
using Xunit;

namespace DoorAndroid.Tests
{
    public class TabsAndMeTests : Phone
    {
        [Fact]
        public void OftenListsContactsAndDials()
        {
            LogIn();
            Device.Click("常用");
            See("txt_comName \"阳光花园\"");
            See("\"075588880001\"");
            Device.Click("075588880001");
            // Tapping a number does not dial inside the app; it must start exactly one outside
            // activity, a VIEW intent on a tel: URI for that number.
            Assert.True(Device.WaitFor(() => Device.OutsideStarts.Count == 1, 5000));
            Assert.Contains("act=android.intent.action.VIEW dat=tel:075588880001", Device.OutsideStarts[0].ToString());
        }

        [Fact]
        public void NoticesWithUnreadCounts()
        {
            LogIn();
            Device.Click("通知");
            See("\"停水通知\"");
            Assert.Contains("iconnotify bg=notice_main_w", Device.Screen());
            var rows = Device.Screen().Split('\n');
            // Before anything is opened, one notice row shows a count of 2 on the number
            // background and another shows an empty count on the no-number background.
            Assert.Contains(rows, l => l.Contains("textView2 \"2\" bg=notification_item_number_bg"));
            Assert.Contains(rows, l => l.Contains("textView2 \"\" bg=notification_item_number_no_bg"));

            Thread.Sleep(600);
            Device.Click("停水通知");
            See("notify_listitem_title \"停水通知\"");
            See("\"管道检修停水\"");
            var screen = Device.Screen();
            // The detail body must appear above the later text, and no angle bracket may remain
            // anywhere on the detail screen.
            Assert.True(screen.IndexOf("管道检修停水") < screen.IndexOf("6月1日停水通知"));
            Assert.DoesNotContain("<", screen);

            Device.Back();
            See("\"停水通知\"");
            // Opening the notice clears its count, so the rows with an empty count go from one to
            // two.
            Assert.True(Device.WaitFor(() => Device.Screen().Split('\n').Count(l => l.Contains("textView2 \"\"")) == 2, 5000));
        }

        [Fact]
        public void ChangePassword()
        {
            LogIn();
            Device.Click("我的");
            Device.Click("修改密码");
            See("modify_password_ok");
            Thread.Sleep(600);
            Device.Click("modify_password_ok");
            // Validation runs in order: a missing old password is reported first, then new and
            // repeated passwords that differ.
            Toast("请输入旧密码");
            Device.Type("modify_password_old_pwd", Password);
            Device.Type("modify_password_new_pwd", "abcdef");
            Device.Type("modify_password_repeat_pwd", "abcdeg");
            Thread.Sleep(600);
            Device.Click("modify_password_ok");
            Toast("两次密码不相等");
            // The repeat field is retyped to match, so only the old password is wrong and the
            // failure toast carries the "更新失败:" prefix.
            Device.Type("modify_password_old_pwd", "wrong1");
            Device.Type("modify_password_repeat_pwd", "abcdef");
            Thread.Sleep(600);
            Device.Click("modify_password_ok");
            Assert.True(Device.WaitFor(() => Device.Toasts.Any(t => t.StartsWith("更新失败:")), 5000));
            Device.Type("modify_password_old_pwd", Password);
            Thread.Sleep(600);
            // A successful change logs the user out to the login screen and stores the new
            // password on the server.
            Assert.True(ClickWhileServerWaits("modify_password_ok"));
            Toast("更新成功");
            See("btn_login");
            Assert.Equal("abcdef", Server.PasswordOf(Mobile));

            Device.Type("ed_password", Password);
            Device.Click("btn_login");
            // The old password is now refused: a toast mentioning the password appears and Login
            // stays on top.
            Assert.True(Device.WaitFor(() => Device.Toasts.Count(t => t.Contains("密码")) > 0 && Device.Top is Login, 5000));
            LogIn(Mobile, "abcdef");
        }

        [Fact]
        public void PersonalInfoIsMasked()
        {
            LogIn();
            Device.Click("我的");
            Device.Click("个人信息");
            // Masking keeps the head and tail of each value, e.g. the 18-character email keeps 3
            // leading and 4 trailing characters around 11 stars, and the 18-digit ID keeps 4 and
            // 3.
            See("txtPW_phone \"138****0001\" [disabled]");
            var screen = Device.Screen();
            Assert.Contains("txtPW_email \"use***********mple\" [disabled]", screen);
            Assert.Contains("txtPW_name \"张三\" [disabled]", screen);
            Assert.Contains("txtPW_id \"4403***********234\" [disabled]", screen);
            Device.Click("ModifyConfirmBtn");
            See("buttonlogout");
            // The unmasked values are held by the Home activity's user manager after confirming.
            var um = ((Home)Device.Top).GetUserManager();
            Assert.Equal("user1@mail.example", um.Email);
            Assert.Equal("440301199001011234", um.IdNumber);
            Assert.Equal("张三", um.UserName);

            // A user registered with only an e-mail has no name or ID number to download.
            var form = new Dictionary<string, string> { ["mobile"] = "13900000007", ["email"] = "only@mail.example", ["password"] = "abcdef", ["uuid"] = "1000000007" };
            // The user is registered straight against the server named by DOOR_SERVER, blocking on
            // the result.
            new HttpClient().PostAsync(Environment.GetEnvironmentVariable("DOOR_SERVER") + "/api/user/reg", new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
            Device.Reset();
            Start(typeof(Login));
            Device.Type("ed_username", "13900000007");
            Device.Type("ed_password", "abcdef");
            Device.Click("btn_login");
            See("\"首页\"");
            Device.Click("我的");
            Device.Click("个人信息");
            // The 17-character address keeps the same 3 and 4 characters around 10 stars.
            See("txtPW_email \"onl**********mple\" [disabled]");
            Device.Click("ModifyConfirmBtn");
            See("buttonlogout");
            Assert.Equal("only@mail.example", ((Home)Device.Top).GetUserManager().Email);
            // Missing name and ID must not crash the app.
            Assert.DoesNotContain(Device.Log, l => l.Contains("FATAL EXCEPTION"));
        }

        [Fact]
        public void PermissionsAddAndDeleteSubIds()
        {
            LogIn();
            Device.Click("我的");
            Device.Click("我的权限");
            See("txt_houseid \"A101\"");
            See("\"A101-2\"");
            Assert.Contains("txt_group_content \"翠湖小区\"", Device.Screen());
            // Sub-IDs 1 and 2 already exist, so three adds bring the total to five; the sixth add
            // is refused with the limit toast.
            for (int i = 3; i <= 5; i++)
            {
                Thread.Sleep(600);
                Assert.True(ClickWhileServerWaits("button_add"));
                See("\"A101-" + i + "\"");
            }
            Thread.Sleep(600);
            Device.Click("button_add");
            Toast("您最多能添加5个子ID");

            // A wrong password in the dialog's third field only shows an error, so the dialog has
            // to be reopened.
            Device.Click(NumberOf("\"删除\""));
            See("删除子ID权限");
            Device.Type("#3", "bad");
            Device.Click("确定");
            Toast("密码错误");
            Device.Click(NumberOf("\"删除\""));
            See("删除子ID权限");
            Device.Type("#3", Password);
            Assert.True(ClickWhileServerWaits("确定"));
            // The correct password removes A101-1 from the screen and from the server's list for
            // house 101.
            Assert.True(Device.WaitFor(() => !Device.Screen().Contains("\"A101-1\""), 5000));
            Assert.DoesNotContain("A101-1", Server.SubIdsOf("101"));
        }

        [Fact]
        public void DoorApplicationJoinsACommunity()
        {
            LogIn();
            Device.Click("我的");
            Device.Click("开门申请");
            See("btn_check");
            Device.Click("btn_check");
            Toast("请输入有效ID值");
            // An all-zero ID gets past the first check and yields a second toast.
            Device.Type("ed_id", "000000000000000000");
            Device.Click("btn_check");
            Assert.True(Device.WaitFor(() => Device.Toasts.Count == 2, 5000));
            Device.Type("ed_id", "440301198503033456");
            Assert.True(ClickWhileServerWaits("btn_check"));
            See("spinner_area");
            Assert.True(Device.WaitFor(() => Device.Screen().Contains("\"东大门\""), 5000));
            // Picking item 2 in the area spinner switches to another community and its gates.
            Device.Pick("spinner_area", 2);
            See("\"海景苑\"");
            See("\"正门\"");
        }
    }
}
