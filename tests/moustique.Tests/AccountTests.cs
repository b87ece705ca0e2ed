// J03's auto-login, J04-J10 and J37 against the stand-in server (stubs/Server, started in this process on a
// free loopback port), driven through the Host's start as a person does; then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Moustique.Server;
using Xunit;

namespace moustique.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Taps the button labelled Resources.Msg_Regist and returns the screen printed after it;
        /// the mail registration, password reset, mail change and password change views below all
        /// save through this label.
        /// </summary>
        static string Save(AppSession app) => app.Send("tap " + Resources.Msg_Regist);

        [Fact]
        public async Task J04_LoginShowsTheNameAndHidesLogin_AndJ03_LogsInAgainAtTheNextStart()
        {
            // The server is declared before the app, so the app is disposed first and quits while
            // the server is still listening.
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            // The lock guards State because the server runs in this process and changes State on
            // its own threads; Single means exactly one device is registered before any login.
            lock (server.State) Assert.Single(server.State.Devices); // J03: the logged-out home registers the device
            // An empty password gives the no-password dialog. After OK the login view stays with
            // both fields filled, so "type 2" below replaces only the password.
            Assert.Contains(Resources.Dlg_Msg_ErrNoPassword, app.Login("taro@example.com", ""));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 2 Wrong2017");
            Assert.Contains(Resources.Dlg_Msg_ErrLoginFailed, app.Send("tap " + Resources.Msg_Login));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 2 Taro2017"); // the same view takes the right password after a wrong one
            var home = app.Send("tap " + Resources.Msg_Login);
            Assert.Contains("Yamada Taro", home);
            // A button is printed as its label in brackets, so the bracketed Login label missing
            // from the screen means the Login button is hidden.
            Assert.DoesNotContain("[" + Resources.Msg_Login + "]", home);
            // Restart keeps the data folder, so the new process starts with what the first one
            // saved. The first session is already disposed and its own using does nothing, because
            // Dispose returns early once _disposed is set.
            using var again = app.Restart();
            Assert.Contains("Yamada Taro", again.Screen);
            Assert.DoesNotContain("[" + Resources.Msg_Login + "]", again.Screen);
        }

        [Fact]
        public async Task J05_AnAccountWithoutMailRegistersOne()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            // "1003" is a user id, not a mail address. That account has no mail, so login opens
            // ChangeSettingPage with the registration title ("title [PageName]" is how the screen
            // names its page).
            Assert.Contains(Resources.Msg_RegistMailAddress + " [ChangeSettingPage]", app.Login("1003", "Jiro2017"));
            app.Send("type 1 jiro@example.com");
            app.Send("type 2 jiro@example.org");
            // Field 2 differs from field 1, so saving gives the same-address error.
            Assert.Contains(Resources.Dlg_Msg_ErrSameMailAddress, Save(app));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 2 jiro@example.com");
            Assert.Contains(Resources.Dlg_Msg_SuccessRegistMailAddress, Save(app));
            // The account record on the server for user 1003 now holds the registered address.
            Assert.Equal("jiro@example.com", server.State.Accounts.Single(a => a.UserId == 1003).Email);
        }

        [Fact]
        public async Task J06_ResetAnswersOnlyAKnownAddress()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Send("tap " + Resources.Msg_Login);
            app.Send("tap " + Resources.Msg_ForgetPassword_Menu);
            // The reset view is opened from the login view, and back returns to it; that login
            // view is printed as SettingMenuPage.
            Assert.Contains(Resources.Msg_Login + " [SettingMenuPage]", app.Send("back")); // back from the reset view: the login view
            app.Send("tap " + Resources.Msg_ForgetPassword_Menu);
            // Saving with the address field still empty gives the no-account error.
            Assert.Contains(Resources.Dlg_Msg_ErrNoResetAccount, Save(app));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 1 nobody@example.com");
            // An address with no account gives the reset-failed error; only a known address is
            // answered.
            Assert.Contains(Resources.Dlg_Msg_ErrPasswordResetFailed, Save(app));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 1 hanako@example.com");
            Assert.Contains(Resources.Dlg_Msg_SendResetPasswordMessage, Save(app));
            // Outbox is keyed by address and holds what the server sent. It equals the account's
            // stored password, so the reset both changed the password and mailed the new one.
            Assert.Equal(server.State.Outbox["hanako@example.com"], server.State.Accounts.Single(a => a.UserId == 1002).Password);
        }

        [Fact]
        public async Task J07_RefreshSyncsANewResultAndMarksItsCategoryNew()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            // Logged out, refresh shows the default account name.
            Assert.Contains(Resources.AccountDefault, app.Send("refresh"));
            app.Login("hanako@example.com", "Hanako2017");
            // Hanako's infection test is still being inspected: its category is not new.
            Assert.DoesNotContain("<list_icon_new>  " + Resources.Top_menu_infection, app.Screen);
            Assert.Contains("<list_icon_new>  " + Resources.Top_menu_cancer, app.Screen);
            // Changes the status of Hanako's infection test on the server; the next refresh must
            // pick up the change and mark the infection category new.
            lock (server.State) server.State.Tests.Single(t => t.QrCode == "SQ00000018").TestStatus = 2;
            Assert.Contains("<list_icon_new>  " + Resources.Top_menu_infection, app.Send("refresh"));
        }

        [Fact]
        public async Task J08_LogoutEndsTheSessionAfterYes()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("taro@example.com", "Taro2017");
            app.Send("menu");
            // When logged in, menu row 0 is logout, and it asks for confirmation first.
            Assert.Contains(Resources.Dlg_Msg_Logout, app.Send("row 0"));
            // No dismisses the dialog and the session stays, so the home still shows the name.
            Assert.Contains("Yamada Taro", app.Send("answer " + Resources.Msg_No));
            app.Send("menu");
            app.Send("row 0");
            var home = app.Send("answer " + Resources.Msg_Yes);
            Assert.Contains(Resources.AccountDefault, home);
            Assert.Contains("[" + Resources.Msg_Login + "]", home);
            // Logout removed the session token on the server as well as in the app.
            Assert.Empty(server.State.Tokens);
        }

        [Fact]
        public async Task J09_ChangeMailAddress()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("taro@example.com", "Taro2017");
            app.Send("menu");
            // Menu row 1 opens the mail change view; fields 1 and 2 are the address and its
            // repetition.
            app.Send("row 1");
            app.Send("type 1 abc");
            app.Send("type 2 abc");
            // "abc" matches in both fields but is not a mail address, so the format error comes
            // before any match check.
            Assert.Contains(Resources.Dlg_Msg_ErrMailAddress, Save(app));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 1 taro@example.net");
            app.Send("type 2 taro@example.net");
            Assert.Contains(Resources.Dlg_Msg_SuccessUpdateMailAddress, Save(app));
            Assert.Equal("taro@example.net", server.State.Accounts.Single(a => a.UserId == 1001).Email);
        }

        [Fact]
        public async Task J10_ChangePasswordAndLogInWithItAtTheNextStart()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("taro@example.com", "Taro2017");
            app.Send("menu");
            // Menu row 2 opens the password change view: field 1 is the current password, fields 2
            // and 3 the new one twice.
            app.Send("row 2");
            app.Send("type 1 Taro2017");
            app.Send("type 2 abc");
            app.Send("type 3 abc");
            // The matching pair "abc" is refused by the password format rule.
            Assert.Contains(Resources.Dlg_Msg_ErrInvalidPasswordFormat, Save(app));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 2 Hanami2018");
            app.Send("type 3 Hanami2018");
            Assert.Contains(Resources.Dlg_Msg_SuccessUpdatePassword, Save(app));
            Assert.Equal("Hanami2018", server.State.Accounts.Single(a => a.UserId == 1001).Password);
            using var again = app.Restart();
            // After the restart the app is still logged in, so the password it saved is the new
            // one.
            Assert.DoesNotContain("[" + Resources.Msg_Login + "]", again.Screen);
        }

        [Fact]
        public async Task J37_NoticesFromTheServerAndOneInDetail()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Send("menu");
            // Logged out, menu row 1 opens the notices list from the server. Its row 0 carries the
            // date, time and title.
            Assert.Contains("row 0: 2017/05/01 12:00  New test kits", app.Send("row 1"));
            // Row 0 of the notices list opens that notice with its full text.
            Assert.Contains("Tumour marker kits for women are now available.", app.Send("row 0"));
        }

        [Fact]
        public void LoginWithTheServerDownSaysNoNetwork()
        {
            // No server URL is given, so the app is pointed at a closed loopback port and login
            // reports no network.
            using var app = AppSession.StartAtHome();
            Assert.Contains(Resources.Dlg_Msg_ErrNoNetwork, app.Login("taro@example.com", "Taro2017"));
        }

        /// <summary>
        /// ToCode maps OK to 0, and NotFound, Forbidden and ServiceUnavailable to the three codes
        /// the caller passes (-12, -2, -50). BadGateway is none of these and gives -99.
        /// </summary>
        [Theory]
        [InlineData(HttpStatusCode.OK, 0)]
        [InlineData(HttpStatusCode.NotFound, -12)]
        [InlineData(HttpStatusCode.Forbidden, -2)]
        [InlineData(HttpStatusCode.ServiceUnavailable, -50)]
        [InlineData(HttpStatusCode.BadGateway, -99)]
        public void AnHttpStatusBecomesTheCodeItsCallerTests(HttpStatusCode status, int code)
            => Assert.Equal(code, MstqContentsService.ToCode(status, -12, -2, -50));

        [Fact]
        public void TheServersKindsFallInTheAppsCategories()
        {
            // Loads seed.json from the test output folder and checks each kind: category n in the
            // seed must come out of Category(id) as the enum name "KensaCat" followed by n.
            var seed = State.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Assert.All(seed.Kinds, k => Assert.Equal("KensaCat" + k.Category, MstqContentsService.Category(k.Id.ToString()).ToString()));
        }
    }
}
