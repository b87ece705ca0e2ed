// J14-J21: the cloud results of Taro's seeded tests (stubs/Server/seed.json), read through the Host's start
// as a person does: the four categories, a result in every tab, an item's history, the graphs and a
// graph's detail; then the grading rules the result rows rest on.
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Moustique.Server;
using Xunit;
using static moustique.CommonDef;

namespace moustique.Tests
{
    /// <summary>
    /// Each test starts a fresh server and app; every test except the ones for Hanako logs in as
    /// Taro, whose seeded tests fill all four categories.
    /// </summary>
    public class CloudResultsTests
    {
        /// <summary>
        /// The caller owns the returned session and disposes it; the tests hold it in a using
        /// declaration.
        /// </summary>
        static AppSession LoggedIn(StandInServer server)
        {
            var app = AppSession.StartAtHome(server.Url);
            app.Login("taro@example.com", "Taro2017");
            return app;
        }

        /// <summary>Taps the first list row whose line holds text.</summary>
        static string Row(AppSession app, string text)
            => app.Send("row " + Regex.Match(app.Screen, @"^row (\d+): .*" + Regex.Escape(text), RegexOptions.Multiline).Groups[1].Value);

        /// <summary>Opens a home row, then the category's test of that date.</summary>
        static string Result(AppSession app, string category, string date)
        {
            // Row sends "row N" for the first line that starts "row N:" and contains the text. If
            // no line matches, the group is empty and the command goes out as "row " with no
            // number.
            Row(app, category);
            return Row(app, date);
        }

        [Fact]
        public async Task J14_LifestyleHistoryListsTheTestsWithStatus_OnlyAnErrorStatusAnswers()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            // Home row for the lifestyle category opens its history, which lists each test with
            // its date, icons and item count, or with its status.
            var history = Row(app, Resources.Top_menu_bloodtest);
            Assert.Contains(Resources.Top_menu_bloodtest + " [BloodTestHistoryPage]", history);
            Assert.Contains("2016/10/05  <list_fat_type_icon>  <list_type_icon_new>  Lifestyle check (14 items)", history);
            Assert.Contains("Lifestyle check (10 items)  " + Resources.Msg_StatusApplying, history);
            // A test still being inspected opens no alert.
            Assert.DoesNotContain("-- alert", Row(app, Resources.Msg_StatusInspecting));
            // A test that could not be inspected answers with the hemolysis dialog.
            Assert.Contains(Resources.Dlg_Msg_Kensa_Hemolysis, Row(app, Resources.Msg_StatusNoInspection));
        }

        [Fact]
        public async Task J15_ResultShowsEachCategoryTab_EachRowInItsItemsTemplate_ADisabledTabDoesNothing()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            var result = Result(app, Resources.Top_menu_bloodtest, "2017/04/05");
            Assert.Contains("Lifestyle check (14 items) [BloodTestResultPage]", result);
            // Each row in its own item's template, with that template's range labels.
            Assert.Contains("row 1: HbA1c  5.9  %  ▼  5.5  5.9  6.4", result);
            // The tab buttons are tapped by their icon names; each tap reprints the rows of that
            // tab.
            var lipid = app.Send("tap LipidMetaboIcon");
            Assert.Contains("Total cholesterol  <list_detail_jadge_icon_3>  231  mg/dL  ▼  140  199  219  259", lipid);
            // The trailing NewLine asserts that the line ends after three range labels. That
            // template has fewer bands than Total cholesterol's four.
            Assert.Contains("HDL cholesterol  <list_detail_jadge_icon_1>  52  mg/dL  ▼  30  40  119" + System.Environment.NewLine, lipid);
            Assert.Contains("Uric acid  <list_detail_jadge_icon_3>  7.6  mg/dL  ▼  2.1  7.0  7.5  8.9", app.Send("tap UricAcidIcon"));
            Assert.Contains("Creatinine  <list_detail_jadge_icon_1>  0.90  mg/dL  ▼  1.00  1.10  1.30" + System.Environment.NewLine, app.Send("tap RenalFuncIcon"));
            var liver = app.Send("tap LiverFuncIcon");
            Assert.Contains("Albumin  <list_detail_jadge_icon_1>  4.4  g/dL  ▼  3.6  4.0" + System.Environment.NewLine, liver);
            Assert.Contains("Gamma-GTP  <list_detail_jadge_icon_3>  88", liver);
            app.Send("back");
            // Back leaves the result page. The row holding the diabetes label then opens a result
            // whose cholesterol tab is printed disabled.
            Assert.Contains("[" + Resources.Kensa_item_cho + "] (disabled)", Row(app, Resources.Kensa_item_diabetes));
            // Tapping the disabled tab keeps the diabetes rows on screen: Glucose is still shown.
            Assert.Contains("Glucose  104  mg/dL", app.Send("tap LipidMetaboIcon"));
        }

        [Fact]
        public async Task J16_ItemHistoryListsDatedGradedValues()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            Result(app, Resources.Top_menu_bloodtest, "2017/04/05");
            app.Send("tap LiverFuncIcon");
            // On the liver tab, the Gamma-GTP row opens that item's history, newest first, with
            // each value graded by its own icon.
            var history = Row(app, "Gamma-GTP");
            Assert.Contains("Gamma-GTP history [BloodTestDetailResultPage]", history);
            Assert.Contains("row 0: <list_detail_jadge_icon_3>  88  U/L  5 Apr 2017", history);
            Assert.Contains("row 1: <list_detail_jadge_icon_2>  79  U/L  5 Oct 2016", history);
        }

        [Fact]
        public async Task J17_GraphsPlotTheStoredResults_AndOneOpensInDetail_BackKeepsTheCategory()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            Result(app, Resources.Top_menu_bloodtest, "2017/04/05");
            var graphs = app.Send("tap " + Resources.ResultGraphView);
            Assert.Contains("[BloodTestGraphPage]", graphs);
            // Points are month/day and value, one for each stored result of the item, oldest
            // first.
            Assert.Contains("plot LineSeries: (10/05, 5.31) (04/05, 5.9)", graphs);
            Assert.Contains("plot LineSeries: (10/05, 12.6) (04/05, 14)", app.Send("tap RenalFuncIcon"));
            var detail = app.Send("tap " + Resources.Msg_Creatinine);
            Assert.Contains("[BloodTestGraphDetailPage]", detail);
            // In the detail the 04/05 point comes before 10/05, the reverse of the graph page.
            Assert.Contains("(04/05, 0.9) (10/05, 0.81)", detail);
            app.Send("back");
            // Two backs go from detail to graphs to the history page.
            Assert.Contains("[BloodTestHistoryPage]", app.Send("back"));
            Assert.Contains("2017/04/05  <list_fat_type_icon>  Lifestyle check (14 items)", app.Screen);
            // The history page rebuilt by back takes no item name that the pages above publish as its category.
            Row(app, "2017/04/05");
            // Row 0 on the result page opens an item history; the two backs return to the history
            // page.
            app.Send("row 0");
            app.Send("back");
            app.Send("back");
            // The date row must still open the result page and not another item's history.
            Assert.Contains("[BloodTestResultPage]", Row(app, "2017/04/05"));
        }

        [Fact]
        public async Task J18_EachCategoryListsItsOwnTests()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            // The cancer history lists only its tumour marker tests, the newest marked new.
            Assert.Contains("2017/03/01  <list_canser_type_icon>  <list_type_icon_new>  Tumour markers for men (3 items)", Row(app, Resources.Top_menu_cancer));
            app.Send("back");
            var infection = Row(app, Resources.Top_menu_infection);
            Assert.Contains(Resources.Top_menu_infection + " [InfectionTestHistoryPage]", infection);
            Assert.Contains("2017/03/02  <list_ctype_type_icon>  <list_type_icon_new>  Hepatitis check", infection);
            // No cancer test leaks into the infection list.
            Assert.DoesNotContain("Tumour", infection);
            app.Send("back");
            // A biochemistry test that could not be inspected shows its status in place of icons.
            Assert.Contains("Uric acid check  " + Resources.Msg_StatusNoInspection, Row(app, Resources.Top_menu_biochemistry));
        }

        [Fact]
        public async Task J21_AWomansFourMarkerTestPlotsItsOwnResults()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("hanako@example.com", "Hanako2017");
            Result(app, Resources.Top_menu_cancer, "2017/04/01");
            // Hanako's tumour marker test on 2017/04/01 gives one point, her own value 6.2.
            Assert.Contains("plot LineSeries: (04/01, 6.2)", app.Send("tap " + Resources.ResultGraphView));
        }

        [Fact]
        public async Task J19_ResultListsValuesWithTheirStandards()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            var result = Result(app, Resources.Top_menu_infection, "2017/03/02");
            Assert.Contains("Hepatitis check [InfectionTestResultPage]", result);
            // Infection results print a single standard value after ▼, not a band of labels.
            Assert.Contains("row 0: HBs antigen  0.01  IU/mL  ▼  0.05", result);
            Assert.Contains("row 1: HCV antibody  0.2  S/CO  ▼  1.0", result);
        }

        [Fact]
        public async Task J20_ItemHistoryOfAnItemWithoutAFixedSlot()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            Result(app, Resources.Top_menu_biochemistry, "2017/03/03");
            // The total bilirubin row opens its history, which is printed as
            // InfectionTestDetailResultPage; the row has no grade icon, only value, unit and date.
            var history = Row(app, Resources.Msg_TBli);
            Assert.Contains(Resources.Msg_TBli + " history [InfectionTestDetailResultPage]", history);
            Assert.Contains("row 0: 0.8  mg/dL  3 Mar 2017", history);
        }

        [Fact]
        public async Task J21_GraphsAndADetail_BackLeadsToTheSameCategory()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = LoggedIn(server);
            Result(app, Resources.Top_menu_biochemistry, "2017/03/03");
            Assert.Contains("plot LineSeries: (03/03, 210)", app.Send("tap " + Resources.ResultGraphView));
            Assert.Contains("[InfectionTestGraphDetailPage]", app.Send("tap ALP"));
            // Back from the ALP detail returns to the graph page with its point still plotted.
            Assert.Contains("[InfectionTestGraphPage]", app.Send("back"));
            Assert.Contains("(03/03, 210)", app.Screen);
            var history = app.Send("back");
            // A second back lands on the biochemistry history and not on another category's.
            Assert.Contains(Resources.Top_menu_biochemistry + " [InfectionTestHistoryPage]", history);
            Assert.Contains("Liver function check", history);
        }

        // Lifestyle tests are graded by the fixed bands (total protein: A 6.5-8, B above 8 up to 9); other
        // categories against the result's own standard range; with no lower bound, a value over the upper limit is graded D_Lower.
        [Theory]
        [InlineData(true, 8.5, 6.5, 8.3, KensaResultType.KensaResultB_Lower)]
        [InlineData(false, 8.5, 6.5, 8.3, KensaResultType.KensaResultD_Upper)]
        [InlineData(false, 6.4, 6.5, 8.3, KensaResultType.KensaResultD_Lower)]
        [InlineData(false, 7.0, 6.5, 8.3, KensaResultType.KensaResultA)]
        [InlineData(false, 9.0, 0, 8.3, KensaResultType.KensaResultD_Lower)]
        public void TotalProteinGrade(bool lifestyle, double value, double low, double high, KensaResultType grade)
        {
            // Builds the contents directly from one model and one result. The last argument picks
            // lifestyle grading; with it, 8.5 falls in the fixed band above 8 up to 9 and is
            // graded B_Lower.
            var test = new MstqTestContents();
            test.Create(new KensaModel { TestKind = "1" }, new[] { new KensaResultModel { ItemCode = Resources.Msg_TotalProtein, ResultValue = value, LowStandard = low, HighStandard = high } },
                false, lifestyle);
            // Exactly one result is enabled. Without lifestyle grading, 8.5 against 6.5-8.3 is
            // over the upper limit (D_Upper), 6.4 is under (D_Lower) and 7.0 is inside (A).
            Assert.Equal(grade, test._checkResultContents.GetEnableResults().Single().KensaKindTypePath);
        }
    }
}
