// J01-J03 (logged out): the first screens, driven through the Host's start as a person does.
using Xunit;

namespace moustique.Tests
{
    /// <summary>
    /// Checks the first start with a fresh app from Start, covering the terms and tutorial pages,
    /// and uses StartAtHome for the logged-out home and side menu. Each command's returned screen
    /// is matched against the page name in brackets, and Restart shows what the app remembered.
    /// </summary>
    public class StartTests
    {
        static string Tap(AppSession app, string text) => app.Send("tap " + text);

        [Fact]
        public void J01_TermsAreAcceptedOnlyAfterTheCheckRow()
        {
            using var app = AppSession.Start();
            Assert.Contains("[TutorialFirstPage]", app.Screen);
            // Allow before the check row is ticked leaves the terms page showing.
            Assert.Contains("[TutorialFirstPage]", Tap(app, Resources.Msg_Allow));
            Tap(app, Resources.Msg_IsEulaArrowed);
            Assert.Contains("[TutorialSecondPage]", Tap(app, Resources.Msg_Allow));
        }

        [Fact]
        public void J02_TutorialLeadsHomeAndIsNotShownAtTheNextStart()
        {
            using var app = AppSession.Start();
            Tap(app, Resources.Msg_IsEulaArrowed);
            Tap(app, Resources.Msg_Allow);
            Assert.Contains("[TutorialThirdPage]", Tap(app, Resources.Msg_Next));
            // Previous steps back one page; two Next taps then return to the third page and reach
            // the fourth.
            Assert.Contains("[TutorialSecondPage]", Tap(app, Resources.Msg_Previous));
            Tap(app, Resources.Msg_Next);
            Tap(app, Resources.Msg_Next);
            Assert.Contains("[TutorialFifthPage]", Tap(app, Resources.Msg_Next));
            Assert.Contains("[TopPage]", Tap(app, Resources.Msg_StartApp));
            // Once StartApp has been tapped, the next start opens straight at home.
            using var again = app.Restart();
            Assert.Contains("[TopPage]", again.Screen);
        }

        [Fact]
        public void J03_HomeLoggedOutShowsRowsLoginAndTheSideMenu()
        {
            using var app = AppSession.StartAtHome();
            // The Msg_Login entry on home shows the user is logged out.
            Assert.Contains("[" + Resources.Msg_Login + "]", app.Screen);
            Assert.Contains("row 5: <list_biochemistry_icon>  " + Resources.Top_menu_biochemistry, app.Screen);
            var menu = app.Send("menu");
            Assert.Contains("row 0: " + Resources.Msg_Login, menu);
            Assert.Contains("row 5: " + Resources.Msg_Help, menu);
            // Help opens as a SettingMenuPage titled Msg_Help, and back returns to home.
            Assert.Contains(Resources.Msg_Help + " [SettingMenuPage]", app.Send("row 5"));
            Assert.Contains("[TopPage]", app.Send("back"));
            // A row tapped twice fast opens its page once.
            Assert.Contains("[InfectionTestHistoryPage]", app.Send("twice row 3"));
            Assert.Contains("[TopPage]", app.Send("back"));
        }
    }
}
