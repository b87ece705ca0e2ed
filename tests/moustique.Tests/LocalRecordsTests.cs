// J22-J35: medical-check and diet records kept on the phone (no server), driven through the Host's start as a
// person does; then the rules they rest on (BMI, standard weight, grading of local values).
using Xunit;
using static moustique.CommonDef;

namespace moustique.Tests
{
    public class LocalRecordsTests
    {
        /// <summary>
        /// Starts a session on the home screen and taps the given list row. These tests pass 0 to
        /// reach the medical-check records and 1 to reach the diet records.
        /// </summary>
        static AppSession Home(int row)
        {
            var app = AppSession.StartAtHome();
            app.Send("row " + row);
            return app;
        }

        /// <summary>
        /// The input fields are found by their captions, in this order. SaveCheck pairs each
        /// caption with the value at the same index, so both arrays must keep the same length of
        /// fourteen.
        /// </summary>
        static readonly string[] Items = { Resources.Msg_TotalProtein, Resources.Msg_Albumin, Resources.Msg_GOTAST, Resources.Msg_GPTALT,
            Resources.Msg_GammaGTP, Resources.Msg_Triglyceride, Resources.Msg_TotalCholesterol, Resources.Msg_HDLCholesterol,
            Resources.Msg_LDLCholesterol, Resources.Msg_UricAcid, Resources.Msg_BloodUreaNitrogen, Resources.Msg_Creatinine,
            Resources.Msg_Glucose, Resources.Msg_HbA1c };

        /// <summary>On the medical-check input page: the form, Save; returns the screen after Save.</summary>
        static string SaveCheck(AppSession app, string date, string hba1c)
        {
            app.Send("date " + Resources.Msg_InputDate + " " + date);
            app.Send("type " + Resources.Msg_Height + " 170");
            app.Send("type " + Resources.Msg_Weight + " 65");
            // HbA1c is the last item, so the caller's value goes last; the other thirteen values
            // are fixed for every saved check.
            string[] values = { "7.2", "4.5", "25", "28", "40", "120", "190", "55", "110", "5.5", "15", "0.9", "95", hba1c };
            // Each "type" command finds the entry whose caption, placeholder or name matches the
            // item text and fills it.
            for (var i = 0; i < Items.Length; i++) app.Send("type " + Items[i] + " " + values[i]);
            return app.Send("tap " + Resources.Msg_Regist);
        }

        /// <summary>
        /// Height and weight go in as text, so the tests can also send "0" to reach the refusal
        /// path.
        /// </summary>
        static string SaveDiet(AppSession app, string date, string height, string weight)
        {
            app.Send("date " + Resources.Msg_InputDate + " " + date);
            app.Send("type " + Resources.Msg_Height + " " + height);
            app.Send("type " + Resources.Msg_Weight + " " + weight);
            return app.Send("tap " + Resources.Msg_Regist);
        }

        [Fact]
        public void J22_J23_J26_J27_J28_AddTwoChecks_HistoryResultItemHistoryAndGraphs()
        {
            // The session is disposed at the end of the test.
            using var app = Home(0);
            // J23: an empty first value is named in the error, nothing is saved.
            app.Send("tap " + Resources.Msg_Input);
            // With nothing typed, the first item is checked first and fails the larger-than-zero
            // rule. The error names that item and the bound 0, and the dialog must be answered
            // before the form can be used again.
            Assert.Contains(string.Format(Resources.Msg_InputErrorFormat_LargerThan_Small, Resources.Msg_TotalProtein, 0), app.Send("tap " + Resources.Msg_Regist));
            app.Send("answer " + Resources.Msg_OK);
            // J23: all values but no height: an error, nothing is saved.
            for (var i = 0; i < Items.Length; i++) app.Send("type " + Items[i] + " 1");
            Assert.Contains(Resources.Dlg_Msg_EnteringInvalidValue, app.Send("tap " + Resources.Msg_Regist));
            app.Send("answer " + Resources.Msg_OK);
            // J23 + J26: the saved record opens in its result, graded, in category tabs, each row in its item's template.
            var result = SaveCheck(app, "2026-11-02", "5.4");
            Assert.Contains("[MedicalCheckResultPage]", result);
            Assert.Contains("row 0: <list_detail_jadge_icon_1>  Normal", result);
            // The marker ▼ and the three thresholds after it come from the scale template: a
            // marker row, then labels under the band borders.
            Assert.Contains("row 1: " + Resources.Msg_HbA1c + "  5.4  %(NGSP)  ▼  5.5  5.9  6.4", result);
            // LipidMetaboIcon is a field name on the page, which the screen dump accepts as a tap
            // key. The trailing newline checks that the HDL row ends after its thresholds.
            Assert.Contains(Resources.Msg_HDLCholesterol + "  <list_detail_jadge_icon_1>  55  mg/dL  ▼  30  40  119" + System.Environment.NewLine, app.Send("tap LipidMetaboIcon"));
            app.Send("back");
            app.Send("tap " + Resources.Msg_Input);
            SaveCheck(app, "2026-12-01", "6.6");
            // J22: newest first.
            var history = app.Send("back");
            Assert.Contains("row 0: 2026/12/01", history);
            Assert.Contains("row 1: 2026/11/02", history);
            // J27: the item's dated values.
            app.Send("row 0");
            // Row 0 opens the newest check; its row 1 is the HbA1c item, which opens that item's
            // dated history.
            var items = app.Send("row 1");
            Assert.Contains("[MedicalCheckDetailHistoryPage]", items);
            Assert.Contains("row 0: <list_detail_jadge_icon_4>  6.6  %NGSP  1 Dec 2026", items);
            Assert.Contains("row 1: <list_detail_jadge_icon_1>  5.4  %NGSP  2 Nov 2026", items);
            app.Send("back");
            // J28: one plot per item of the tab, and its detail.
            Assert.Contains("plot LineSeries: (11/02, 5.4) (12/01, 6.6)", app.Send("tap " + Resources.ResultGraphView));
            var detail = app.Send("tap " + Resources.Msg_HbA1c);
            Assert.Contains("[MedicalCheckGraphDetailPage]", detail);
            Assert.Contains("(12/01, 6.6)", detail);
        }

        [Fact]
        public void J24_J25_EditAndDeleteAChecks()
        {
            using var app = Home(0);
            app.Send("tap " + Resources.Msg_Input);
            SaveCheck(app, "2026-11-02", "5.4");
            // J24 from the result: the same check as on input, then the new value is saved.
            app.Send("tap " + Resources.Msg_Edit);
            app.Send("type " + Resources.Msg_HbA1c + " 0");
            // Editing applies the same input check as creating: an HbA1c of 0 is refused with the
            // same message.
            Assert.Contains(string.Format(Resources.Msg_InputErrorFormat_LargerThan_Small, Resources.Msg_HbA1c, 0), app.Send("tap " + Resources.Msg_Regist));
            app.Send("answer " + Resources.Msg_OK);
            app.Send("type " + Resources.Msg_HbA1c + " 6.6");
            Assert.Contains("row 1: " + Resources.Msg_HbA1c + "  6.6  %(NGSP)", app.Send("tap " + Resources.Msg_Regist));
            // J25: No keeps the record, Yes deletes it.
            app.Send("back");
            // "action 0" picks the named context action on history row 0. Delete asks first, so No
            // must leave the row in place.
            app.Send("action 0 " + Resources.Msg_Delete);
            Assert.Contains("row 0: 2026/11/02", app.Send("answer " + Resources.Msg_No));
            app.Send("action 0 " + Resources.Msg_Delete);
            Assert.DoesNotContain("row 0:", app.Send("answer " + Resources.Msg_Yes));
        }

        [Fact]
        public void J29_J30_J33_J34_J35_AddDietRecords_RecordBmiHistoryAndGraphs()
        {
            using var app = Home(1);
            // J30: weight 0 is refused.
            app.Send("tap " + Resources.Msg_Input);
            // A weight of 0 is refused with the invalid-value dialog, and nothing is saved.
            Assert.Contains(Resources.Dlg_Msg_EnteringInvalidValue, SaveDiet(app, "2026-10-05", "170", "0"));
            app.Send("answer " + Resources.Msg_OK);
            SaveDiet(app, "2026-10-05", "170", "70");
            // J29: newest first, graded by BMI.
            app.Send("tap " + Resources.Msg_Input);
            // The second save uses the same height but more weight, so the two records grade
            // differently. At 170 cm, BMI is 78 / 1.7² = 26.99 and 70 / 1.7² = 24.22.
            var history = SaveDiet(app, "2026-11-20", "170", "78");
            Assert.Contains("row 0: 2026/11/20  <list_bmi_type_icon>  <list_type_icon_new>  " + Resources.Top_menu_diet + "  <list_detail_jadge_icon_3>", history);
            Assert.Contains("row 1: 2026/10/05  <list_bmi_type_icon>  <list_type_icon_new>  " + Resources.Top_menu_diet + "  <list_detail_jadge_icon_1>", history);
            // J33: BMI and standard weight computed from height and weight.
            var record = app.Send("row 0");
            // The standard weight is 22 × 1.7² = 22 × 2.89 = 63.58, and the BMI is 78 / 2.89 =
            // 26.99.
            Assert.Contains("63.58", record);
            Assert.Contains("26.99", record);
            // J34: the BMI history.
            var bmi = app.Send("tap " + Resources.Msg_BMI);
            Assert.Contains("row 0: <list_detail_jadge_icon_3>  26.99", bmi);
            Assert.Contains("row 1: <list_detail_jadge_icon_1>  24.22", bmi);
            app.Send("back");
            // J35: BMI and weight plots.
            var graphs = app.Send("tap " + Resources.ResultGraphView);
            // The BMI plot and the weight plot each list the two records oldest first.
            Assert.Contains("(10/05, 24.22) (11/20, 26.99)", graphs);
            Assert.Contains("(10/05, 70) (11/20, 78)", graphs);
        }

        [Fact]
        public void J35_WithSevenRecords_BothLinesAndTheHighlightShowTheOpenRecordsWindow()
        {
            using var app = Home(1);
            // The date string only works for days 1 to 9. Record d has a height of 170 + d cm and
            // a weight of 60 + d kg, so both values rise day by day.
            for (var day = 1; day <= 7; day++)
            {
                app.Send("tap " + Resources.Msg_Input);
                SaveDiet(app, "2026-10-0" + day, "17" + day, "6" + day);
            }
            // History is newest first, so row 3 is the fourth day's record.
            app.Send("row 3");
            var graphs = app.Send("tap " + Resources.ResultGraphView);
            // The standard weight line holds five points: the open record and two records on each
            // side, from the second day to the sixth. For example, the second day gives 22 × 1.72²
            // = 22 × 2.9584 = 65.08.
            Assert.Contains("(10/02, 65.08) (10/03, 65.84) (10/04, 66.61) (10/05, 67.38) (10/06, 68.15)", graphs);
            Assert.Contains("(10/02, 62) (10/03, 63) (10/04, 64) (10/05, 65) (10/06, 66)", graphs);
            // The highlight is its own single-point series, holding only the open record's weight
            // of 64.
            Assert.Contains("plot LineSeries: (10/04, 64)", graphs);
            // The detail of a record past the fifth newest: five points, both lines in its window.
            app.Send("back");
            // Row 5 is the second day's record. Its window still spans the second to sixth days,
            // and the detail lists them newest first.
            app.Send("row 5");
            app.Send("tap " + Resources.ResultGraphView);
            var detail = app.Send("tap " + Resources.Msg_StdWeight);
            Assert.Contains("(10/06, 68.15) (10/05, 67.38) (10/04, 66.61) (10/03, 65.84) (10/02, 65.08)", detail);
            Assert.Contains("(10/06, 66) (10/05, 65) (10/04, 64) (10/03, 63) (10/02, 62)", detail);
            app.Send("back");
            // BMI for the sixth day is 66 / 1.76² = 21.31, and for the second day 62 / 1.72² =
            // 20.96. The newline checks that no sixth point follows.
            Assert.Contains("(10/06, 21.31) (10/05, 21.22) (10/04, 21.14) (10/03, 21.05) (10/02, 20.96)" + System.Environment.NewLine,
                app.Send("tap " + Resources.Msg_BMI));
        }

        [Fact]
        public void J35_AStandardWeightFarAboveTheWeightStaysOnBothCharts()
        {
            using var app = Home(1);
            app.Send("tap " + Resources.Msg_Input);
            SaveDiet(app, "2026-12-01", "180", "50");
            app.Send("row 0");
            // The standard weight 22 × 1.8² = 71.28 is far above the weight of 50. The dump drops
            // points outside the vertical axis range, so this point shows up only if the axis
            // range covers it.
            Assert.Contains("plot LineSeries: (12/01, 71.28)", app.Send("tap " + Resources.ResultGraphView));
            Assert.Contains("plot LineSeries: (12/01, 71.28)", app.Send("tap " + Resources.Msg_StdWeight));
        }

        [Fact]
        public void J31_J32_EditAndDeleteADietRecord()
        {
            using var app = Home(1);
            // J31's check: an empty height.
            app.Send("tap " + Resources.Msg_Input);
            // Saving an untouched diet form gives the never-entered message rather than the
            // invalid-value one.
            Assert.Contains(Resources.Dlg_Msg_ErrNeverInput, app.Send("tap " + Resources.Msg_Regist));
            app.Send("answer " + Resources.Msg_OK);
            SaveDiet(app, "2026-10-05", "170", "70");
            app.Send("action 0 " + Resources.Msg_Edit);
            app.Send("type " + Resources.Msg_Weight + " 80");
            // Raising the weight to 80 at 170 cm gives a BMI of 27.68, so the edited row takes the
            // same grade icon as the 26.99 record did.
            Assert.Contains("row 0: 2026/10/05  <list_bmi_type_icon>  <list_type_icon_new>  " + Resources.Top_menu_diet + "  <list_detail_jadge_icon_3>",
                app.Send("tap " + Resources.Msg_Regist));
            app.Send("action 0 " + Resources.Msg_Delete);
            Assert.Contains("row 0: 2026/10/05", app.Send("answer " + Resources.Msg_No));
            app.Send("action 0 " + Resources.Msg_Delete);
            Assert.DoesNotContain("row 0:", app.Send("answer " + Resources.Msg_Yes));
        }

        [Fact]
        public void StandardWeightAndBmiFollowHeightAndWeight()
        {
            // Height is set after Weight, so BMI and STDW must follow the last change rather than
            // being fixed at construction.
            var record = new MstqHealthCheckResultContents { Weight = 65 };
            record.Height = 170;
            // 22 × 1.7² = 63.58 and 65 / 2.89 = 22.49, both compared to two decimal places.
            Assert.Equal(63.58, record.STDW, 2);
            Assert.Equal(22.49, record.BMI, 2);
        }

        /// <summary>
        /// The cases pin the BMI band edges: 0 gives no grade, below 18.5 is C_Lower, 18.5 up to
        /// under 25 is A, and 25 is C_Upper.
        /// </summary>
        [Theory]
        [InlineData(0, KensaResultType.KensaResultNone)]
        [InlineData(18.4, KensaResultType.KensaResultC_Lower)]
        [InlineData(18.5, KensaResultType.KensaResultA)]
        [InlineData(24.99, KensaResultType.KensaResultA)]
        [InlineData(25, KensaResultType.KensaResultC_Upper)]
        public void BmiGrade(double bmi, KensaResultType grade) => Assert.Equal(grade, CheckBMIResultTypeValue(bmi));

        [Theory]
        [InlineData(0, 0.9, KensaResultType.KensaResultA)]
        [InlineData(0, 1.3, KensaResultType.KensaResultD_Lower)]
        [InlineData(1, 0.9, KensaResultType.KensaResultC_Lower)]
        [InlineData(1, 0.7, KensaResultType.KensaResultA)]
        public void CreatinineIsGradedBySex(int sex, double value, KensaResultType grade)
        {
            // The lifestyle-category flag is set so that creatinine is graded by sex. The same 0.9
            // is A for sex 0 and C_Lower for sex 1.
            var record = new MstqHealthCheckResultContents { Sex = sex, _isLifeStyleCategory = true };
            Assert.Equal(grade, record.GetTypeValue(Resources.Msg_Creatinine, value));
        }
    }
}
