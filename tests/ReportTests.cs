using System.Linq;
using dcch30_gost5_5_2007.Calc;
using dcch30_gost5_5_2007.Code;
using RazorEngine.Templating;
using Xunit;
using static dcch30_gost5_5_2007.Tests.TestData;

namespace dcch30_gost5_5_2007.Tests
{
    /// <summary>
    /// Renders the reports through RazorReport as MainWindowViewModel.ViewReport does. RoundCount
    /// is static, so every test touching it lives in this one class.
    /// </summary>
    public class ReportTests
    {
        private const string Customer = "ООО «Заказчик»";
        private static readonly Calculation Calc = Calculate(FullSet());
        private static readonly RazorReport Report = NewReport();

        private class Rounder : TemplateBaseExtensions<object>
        {
            public override void Execute()
            {
            }
        }

        private static RazorReport NewReport()
        {
            var report = new RazorReport();
            report.RegisterLayout("master");
            return report;
        }

        private static string Page<T>(string name, T model, string cacheName)
        {
            var viewBag = new DynamicViewBag();
            viewBag.AddValue("Info", new CalcInfo { Customer = Customer, Docs = Calc.Docs, Operator = "Иванов", AnalysisDate = "04.03.2026" });
            return Report.Parse(name, model, cacheName, viewBag);
        }

        private static void AssertShows(string page, string name, double value)
        {
            Assert.Contains(Customer, page);
            Assert.Contains(Calc.Docs.First().FileName, page);
            Assert.Contains("<td>" + name + "</td>", page);
            Assert.Contains("<td>" + new Rounder().Round(value) + "</td>", page);
        }

        [Fact]
        public void EveryReportRendersItsModel()
        {
            RazorReport.RoundCount = 3;
            var c = Calc;
            AssertShows(Page("GdCalc", c.GdCalc, "Gd_Calc"), c.GdCalc.Items[0].Name, c.GdCalc.Items[0].Xigd);
            AssertShows(Page("DcCalc", c.DcCalc, "Dc_Calc"), c.DcCalc.Items[1].Name, c.DcCalc.Items[1].Midc);
            AssertShows(Page("Kgn1Calc", c.Kgn1Calc, "Kgn1_Calc"), c.Kgn1Calc.Items[1].Name, c.Kgn1Calc.Items[1].Xikgn);
            AssertShows(Page("Kgn2Calc", c.Kgn2Calc, "Kgn2_Calc"), c.Kgn2Calc.SumItems[1].Name, c.Kgn2Calc.SumItems[1].Xidc);
            AssertShows(Page("Kgn3Calc", c.Kgn3Calc, "Kgn3_Calc"), c.Kgn3Calc.SumItems[1].Name, c.Kgn3Calc.SumItems[1].Xikgn);
            var kgn4 = c.Kgn4Calc.Items.Last(x => x.Fikgn != 0);
            AssertShows(Page("Kgn4Calc", c.Kgn4Calc, "Kgn4_Calc"), kgn4.Name, kgn4.Fikgn);
            AssertShows(Page("GdCheck", c.GdCheck, "Gd_Check"), c.GdCheck.Items[1].Name, c.GdCheck.Items[1].Concentration[1]);
            AssertShows(Page("DcCheckC1C5", c.DcCheckC1C5, "Dc_CheckC1C5"), c.DcCheckC1C5.Items[1].Name, c.DcCheckC1C5.Items[1].Concentration[1]);
            AssertShows(Page("DcCheckC6C44Group", c.DcCheckC6C44Group, "Dc_CheckC6C44Group"), c.DcCheckC6C44Group.Items[1].Name, c.DcCheckC6C44Group.Items[1].Concentration[1]);
            var frac = c.DcCheckC6C44Frac.Items.First(x => x.AverageC != 0);
            AssertShows(Page("DcCheckC6C44Frac", c.DcCheckC6C44Frac, "Dc_CheckC6C44Frac"), frac.Name, frac.Concentration[1]);
            var calib = Page("CalibCheck", c.CalibCheck, "Calib_Check");
            AssertShows(calib, c.CalibCheck.Items[1].Name, c.CalibCheck.Items[1].Delt);
            Assert.Contains("<td>нет</td>", calib);
            var dist = Page("DistTableCheck", c.DistTableCheck, "DistTable_Check");
            AssertShows(dist, "50", c.DistTableCheck.Items[10].Y);
        }

        [Fact]
        public void ResultWithErrorRendersThroughError()
        {
            // The gas run retyped as a second calibration has components the first one lacks.
            var calib = Calc.Docs.First(x => x.Type == Doc.DocType.Calib);
            var gas = Calc.Docs.First(x => x.Type == Doc.DocType.GazChromotogramm1);
            var calc = Calculate(new[] { calib, new Doc { Chromatogram = gas.Chromatogram, FileName = gas.FileName, Type = Doc.DocType.Calib } });
            Assert.True(calc.CalibCheck.HasError);

            var page = Report.Parse("Error", new Error { Message = calc.CalibCheck.Result }, "error", null);

            Assert.Contains("<meta charset=\"utf-8\" />", page);
            Assert.Contains("Компонента &lt;Пропан&gt; нет на 1 хромотограмме.", page);
            Assert.DoesNotContain(Customer, page);
        }

        [Theory]
        [InlineData(3, 1234.5, 1230)]
        [InlineData(3, 0.012345, 0.0123)]
        [InlineData(4, 98.7654, 98.77)]
        [InlineData(1, 98.7654, 98.8)]
        [InlineData(3, 0, 0)]
        [InlineData(3, -1234.5, -1230)]
        public void RoundKeepsSignificantDigits(int count, double value, double expected)
        {
            var old = RazorReport.RoundCount;
            RazorReport.RoundCount = count;
            try
            {
                Assert.Equal(expected, new Rounder().Round(value), 9);
            }
            finally
            {
                RazorReport.RoundCount = old;
            }
        }
    }
}
