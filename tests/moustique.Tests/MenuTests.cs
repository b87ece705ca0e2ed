// J11, J13, J36 and J38-J43: the login view's create-account and user-id forms, the test-kit request, the
// menu's settings, about and help views, and pushes, driven through the Host's start as a person does.
using System.Linq;
using System.Threading.Tasks;
using Moustique.Server;
using Xunit;

namespace moustique.Tests
{
    /// <summary>
    /// Drives the app through AppSession with text commands (tap, type, answer, row, menu, back,
    /// toggle, push) and checks the screen text each command returns, where a name in square
    /// brackets tells which page is showing. Tests that reach the backend first start a local
    /// server, pass its Url to StartAtHome, and change its State under a lock to set up refused
    /// logins or new results. Restart opens a new session that keeps what the app saved, so
    /// persistence is checked on the returned session, and each session is closed by its using
    /// declaration.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Taps the request-test button, expects the confirmation dialog and answers yes. It
        /// returns the screen after that answer, so callers can check which dialog or page the
        /// login state led to.
        /// </summary>
        static string Request(AppSession app)
        {
            Assert.Contains(Resources.Msg_ReqyestTest_Check, app.Send("tap " + Resources.Msg_RequestTest));
            return app.Send("answer " + Resources.Msg_Yes);
        }

        /// <summary>
        /// Msg_Regist is the save button on both login forms; the returned screen lets a test
        /// assert the validation dialog or the page reached.
        /// </summary>
        static string Save(AppSession app) => app.Send("tap " + Resources.Msg_Regist);

        [Fact]
        public void J11_CreateAccountChecksTheFormAndFillsTheLoginAccount()
        {
            using var app = AppSession.StartAtHome();
            app.Send("tap " + Resources.Msg_Login);
            Assert.Contains("[CreateAccountPage]", app.Send("tap " + Resources.Msg_CreateAccount_Menu));
            // Entry 1 is the account field; "foo" must be refused by the format check when saving.
            app.Send("type 1 foo");
            Assert.Contains(Resources.Dlg_Msg_ErrInvalidAccountFormat, Save(app));
            // Dismisses the error dialog so the next commands reach the form again.
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 1 new@example.com");
            app.Send("type 2 Secret2017");
            var login = Save(app);
            // A valid save lands on the login view, titled Msg_Login over SettingMenuPage, with
            // the new account already filled into entry 1.
            Assert.Contains(Resources.Msg_Login + " [SettingMenuPage]", login);
            Assert.Contains("entry 1: \"new@example.com\"", login);
        }

        [Fact]
        public void J13_UserIdFormChecksTheAccountAndReturns()
        {
            using var app = AppSession.StartAtHome();
            app.Send("tap " + Resources.Msg_Login);
            Assert.Contains("[UserIdInputPage]", app.Send("tap " + Resources.Msg_UserId_Menu));
            // With both fields empty the account is reported first; the password error only shows
            // once an account is typed.
            Assert.Contains(Resources.Dlg_Msg_ErrNoAccount, Save(app));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 1 taro@example.com");
            Assert.Contains(Resources.Dlg_Msg_ErrNoPassword, Save(app));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type 2 Taro2017");
            Assert.Contains("[SettingMenuPage]", Save(app));
        }

        [Fact]
        public async Task J36_RequestWalksTheStepsWhenLoggedIn_AndNoLeavesHomeWorking()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Send("tap " + Resources.Msg_RequestTest);
            // Answering no while logged out stays on home, and row 0 then opening the
            // medical-check history shows home still responds.
            Assert.Contains("[TopPage]", app.Send("answer " + Resources.Msg_No));
            Assert.Contains("[MedicalCheckHistoryPage]", app.Send("row 0"));
            app.Send("back");
            // Once logged in, the same request passes its checks and shows the first step.
            app.Login("taro@example.com", "Taro2017");
            Assert.Contains(Resources.Msg_RequestTest_1, Request(app));
            // On the first step, no leads to the second page.
            Assert.Contains("[RequestTestSecondPage]", app.Send("tap " + Resources.Msg_No));
            Assert.Contains("[RequestTestThirdPage]", app.Send("tap " + Resources.Msg_Next));
            Assert.Contains(Resources.Msg_RequestTest_4, app.Send("tap " + Resources.Msg_Next));
            // The scan button goes back, as its view model says.
            Assert.Contains("[RequestTestThirdPage]", app.Send("tap " + Resources.Msg_QRCode_Scan));
            // Two backs return to the first step, where yes goes to the third page rather than the
            // second that no opened.
            app.Send("back");
            app.Send("back");
            Assert.Contains("[RequestTestThirdPage]", app.Send("tap " + Resources.Msg_Yes));
        }

        [Fact]
        public async Task RequestChecksTheLogin_NeverLoggedIn_TokenRefused_ServerDown()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            // A fresh install has no saved login, so the request reports never logged in, and yes
            // opens the login view.
            Assert.Contains(Resources.Dlg_Msg_ErrNeverLogin, Request(app));
            Assert.Contains(Resources.Msg_Login + " [SettingMenuPage]", app.Send("answer " + Resources.Msg_Yes));
            app.Send("back");
            app.Login("hanako@example.com", "Hanako2017");
            // Changing the password on the server after login makes the login the app saved no
            // longer accepted after the restart.
            lock (server.State) server.State.Accounts.Single(a => a.UserId == 1002).Password = "Hanako2018";
            using var again = app.Restart();
            // The restarted app opens with a dialog that must be dismissed before the request
            // button is reached.
            again.Send("answer " + Resources.Msg_OK);
            Assert.Contains(Resources.Dlg_Msg_ErrInvalidToken, Request(again));
            Assert.Contains(Resources.Msg_Login + " [SettingMenuPage]", again.Send("answer " + Resources.Msg_Yes));
            again.Send("back");
            // Stopping the server makes the request fail with the no-network dialog, and yes there
            // returns home.
            await server.App.StopAsync();
            Assert.Contains(Resources.Dlg_Msg_ErrNoNetwork, Request(again));
            Assert.Contains("[TopPage]", again.Send("answer " + Resources.Msg_Yes));
        }

        [Fact]
        public async Task J38_PushSwitchesAreKeptAfterARestart()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("taro@example.com", "Taro2017");
            app.Send("menu");
            // Side-menu row 4 opens the push settings with two switches.
            Assert.Contains(Resources.Msg_SettingReceiveKensaResult, app.Send("row 4"));
            // Turns both switches off; the screen after the second toggle confirms switch 2.
            app.Send("toggle 1");
            Assert.Contains("switch 2: off", app.Send("toggle 2"));
            using var again = app.Restart();
            again.Send("menu");
            var push = again.Send("row 4");
            // Both switches are still off in the new session, so they were saved and not held only
            // in memory.
            Assert.Contains("switch 1: off", push);
            Assert.Contains("switch 2: off", push);
        }

        [Fact]
        public async Task J39_PushWhileOpen_HomeAsksThenSyncs_OtherPagesAskThenGoHome()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("hanako@example.com", "Hanako2017");
            // Changing the status of one of this account's tests gives the next sync a new result
            // to fetch.
            lock (server.State) server.State.Tests.Single(t => t.QrCode == "SQ00000018").TestStatus = 2;
            Assert.Contains(Resources.Dlg_Msg_NotificationBodyTop, app.Send("push kensa"));
            // Cancel leaves home without the new marker; the second push answered with OK syncs
            // and marks the infection row new.
            Assert.DoesNotContain("<list_icon_new>  " + Resources.Top_menu_infection, app.Send("answer " + Resources.Msg_Cancel));
            app.Send("push kensa");
            Assert.Contains("<list_icon_new>  " + Resources.Top_menu_infection, app.Send("answer " + Resources.Msg_OK));
            // Row 1 opens the diet history; there an info push asks too, cancel stays on the page
            // and OK goes home.
            app.Send("row 1");
            Assert.Contains(Resources.Dlg_Msg_Notification_InfoTitle, app.Send("push info"));
            Assert.Contains("[DietHistoryPage]", app.Send("answer " + Resources.Msg_Cancel));
            app.Send("push info");
            Assert.Contains("[TopPage]", app.Send("answer " + Resources.Msg_OK));
        }

        [Fact]
        public async Task J40_StartFromAPush_KensaSyncsResults_InfoMarksNoticesNew()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("hanako@example.com", "Hanako2017");
            // Visiting the notices row once and leaving, so the new mark checked later comes from
            // the info start.
            app.Send("menu");
            app.Send("row 3");
            app.Send("back");
            lock (server.State) server.State.Tests.Single(t => t.QrCode == "SQ00000018").TestStatus = 2;
            // Restarts as if the app were opened from a kensa push.
            using var kensa = app.Restart("--from-push", "kensa");
            // The start screen may still show the auto-login running; the menu waits for it.
            Assert.DoesNotContain("<menu_list_new>", kensa.Send("menu"));
            // Back from the menu shows home with the infection row marked new by the sync.
            Assert.Contains("<list_icon_new>  " + Resources.Top_menu_infection, kensa.Send("back"));
            using var info = kensa.Restart("--from-push", "info");
            // Opening from an info push marks the notices row new in the side menu.
            Assert.Contains("row 3: " + Resources.Msg_Notice + "  <menu_list_new>", info.Send("menu"));
        }

        [Fact]
        public void J41_TutorialSwitchShowsTheTutorialAtTheNextStart()
        {
            using var app = AppSession.StartAtHome();
            app.Send("menu");
            // Side-menu row 3 holds the tutorial switch, which starts off.
            Assert.Contains("switch 1: off", app.Send("row 3"));
            app.Send("toggle 1");
            using var again = app.Restart();
            // With the switch on, the next start opens at the tutorial's second page instead of
            // home.
            Assert.Contains("[TutorialSecondPage]", again.Screen);
        }

        [Fact]
        public void J42_AboutShowsTheVersionAndTheLegalTexts()
        {
            using var app = AppSession.StartAtHome();
            app.Send("menu");
            var version = typeof(Resources).Assembly.GetName().Version.ToString(3);
            // Row 4 opens the about view; its rows 0 to 2 open the privacy policy, terms and
            // licence, each closed with back.
            Assert.Contains(Resources.Msg_Version + version, app.Send("row 4"));
            Assert.Contains(Resources.PrivacyPolicy, app.Send("row 0"));
            app.Send("back");
            Assert.Contains(Resources.TermOfUse2, app.Send("row 1"));
            app.Send("back");
            Assert.Contains(Resources.License4, app.Send("row 2"));
        }

        [Fact]
        public void J43_HelpShowsTheHelpText_BackReturnsToThePageBelow()
        {
            using var app = AppSession.StartAtHome();
            // Opens the diet history first, so help has a page below it to return to.
            app.Send("row 1");
            app.Send("menu");
            Assert.Contains(Resources.Msg_Help + " [SettingMenuPage]", app.Send("row 5"));
            Assert.Contains(Resources.Msg_HelpContents, app.Screen);
            Assert.Contains("[DietHistoryPage]", app.Send("back"));
            // The page below still works, and an input form closes with back, unsaved.
            Assert.Contains("[DietInputPage]", app.Send("tap " + Resources.Msg_Input));
            Assert.Contains("[DietHistoryPage]", app.Send("back"));
            // No row 0 on the history means the form closed with back saved nothing.
            Assert.DoesNotContain("row 0:", app.Screen);
        }
    }
}
