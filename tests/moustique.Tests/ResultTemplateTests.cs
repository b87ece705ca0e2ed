// J15, J26: each result row is drawn with its own item's template (MedicalCheckResultDataTemplateSelector), so
// it shows that template's range labels: HDL cholesterol C (C_Lower, A_Lower, A_Upper), uric acid E (A_Lower to
// C_Upper), albumin D (C_Lower, A_Lower), AST A (A_Upper, B_Upper, C_Upper), HbA1c I (its own layout, A_Upper to C_Upper).
using System;
using System.Threading.Tasks;
using Moustique.Server;
using Xunit;

namespace moustique.Tests
{
    public class ResultTemplateTests
    {
        /// <summary>The screen's lines, so a row's labels can be checked to its end.</summary>
        static string[] Lines(string screen) => screen.Split(Environment.NewLine);

        [Fact]
        public async Task J15_LifestyleRowsShowTheirOwnTemplatesRangeLabels()
        {
            await using var server = await StandInServer.StartAsync();
            using var app = AppSession.StartAtHome(server.Url);
            app.Login("taro@example.com", "Taro2017");
            app.Send("row 2");
            Assert.Contains("Lifestyle check (14 items) [BloodTestResultPage]", app.Send("row 0"));
            Assert.Contains("row 2: HDL cholesterol  <list_detail_jadge_icon_1>  52  mg/dL  ▼  30  40  119", Lines(app.Send("tap LipidMetaboIcon")));
            Assert.Contains("row 0: Uric acid  <list_detail_jadge_icon_3>  7.6  mg/dL  ▼  2.1  7.0  7.5  8.9", Lines(app.Send("tap UricAcidIcon")));
        }

        [Fact]
        public void J26_MedicalCheckRowsShowTheirOwnTemplatesRangeLabels()
        {
            using var app = AppSession.StartAtHome();
            app.Send("row 0");
            app.Send("tap " + Resources.Msg_Input);
            app.Send("date " + Resources.Msg_InputDate + " 2026-11-02");
            app.Send("type " + Resources.Msg_Height + " 170");
            app.Send("type " + Resources.Msg_Weight + " 65");
            var form = new[] { (Resources.Msg_TotalProtein, "7.2"), (Resources.Msg_Albumin, "4.5"), (Resources.Msg_GOTAST, "25"),
                (Resources.Msg_GPTALT, "28"), (Resources.Msg_GammaGTP, "40"), (Resources.Msg_Triglyceride, "120"),
                (Resources.Msg_TotalCholesterol, "190"), (Resources.Msg_HDLCholesterol, "55"), (Resources.Msg_LDLCholesterol, "110"),
                (Resources.Msg_UricAcid, "5.5"), (Resources.Msg_BloodUreaNitrogen, "15"), (Resources.Msg_Creatinine, "0.9"),
                (Resources.Msg_Glucose, "95"), (Resources.Msg_HbA1c, "5.4") };
            foreach (var (item, value) in form) app.Send("type " + item + " " + value);
            var result = Lines(app.Send("tap " + Resources.Msg_Regist));
            Assert.Contains("row 1: " + Resources.Msg_HbA1c + "  5.4  %(NGSP)  ▼  5.5  5.9  6.4", result);
            var liver = Lines(app.Send("tap LiverFuncIcon"));
            Assert.Contains("row 1: " + Resources.Msg_Albumin + "  <list_detail_jadge_icon_1>  4.5  g/dL  ▼  3.6  4.0", liver);
            Assert.Contains("row 2: " + Resources.Msg_GOTAST + "  <list_detail_jadge_icon_1>  25  U/L  ▼  30  35  50", liver);
        }
    }
}
