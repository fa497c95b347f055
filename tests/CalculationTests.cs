using System.Collections.Generic;
using System.IO;
using System.Linq;
using dcch30_gost5_5_2007.Calc;
using dcch30_gost5_5_2007.Code;
using Xunit;
using static dcch30_gost5_5_2007.Tests.TestData;

namespace dcch30_gost5_5_2007.Tests
{
    public class CalculationTests
    {
        private static readonly List<Doc> Full = FullSet().ToList();

        private static List<Doc> Without(Doc.DocType type, params Doc[] extra)
        {
            return Full.Where(x => x.Type != type).Concat(extra).ToList();
        }

        private static Doc As(Doc doc, Doc.DocType type)
        {
            return new Doc { Chromatogram = doc.Chromatogram, FileName = doc.FileName, Type = type };
        }

        private static Doc First(Doc.DocType type)
        {
            return Full.First(x => x.Type == type);
        }

        [Fact]
        public void FullSetGivesEveryResult()
        {
            var calc = Calculate(Full);

            var results = new[]
            {
                calc.GdCheck.HasError, calc.GdCalc.HasError, calc.DcCheckC1C5.HasError, calc.DcCheckC6C44Group.HasError,
                calc.DcCheckC6C44Frac.HasError, calc.DcCalc.HasError, calc.Kgn1Calc.HasError, calc.Kgn2Calc.HasError,
                calc.Kgn3Calc.HasError, calc.Kgn4Calc.HasError, calc.DistTableCheck.HasError, calc.CalibCheck.HasError
            };
            Assert.All(results, Assert.False);
            Assert.Equal(100, calc.GdCheck.AverageSum, 6);
            Assert.Equal(100, calc.GdCalc.XigdSum, 6);
            Assert.Contains(calc.GdCheck.Items, x => x.Name == "гр. С6");
            Assert.Contains(calc.GdCheck.Items, x => x.Name == "Сероводород" && x.AverageC == 0.2);
            Assert.Equal(100, calc.DcCheckC1C5.AverageSum + calc.DcCheckC6C44Group.AverageSum, 6);
            Assert.Equal(100, calc.DcCheckC1C5.AverageSum + calc.DcCheckC6C44Frac.AverageSum, 6);
            Assert.Equal(100, calc.DcCalc.Items.Sum(x => x.Cic), 6);
            Assert.Equal(100, calc.Kgn1Calc.SumX, 6);
            Assert.Equal(100, calc.Kgn1Calc.SumC, 6);
            Assert.Equal(20, calc.Kgn2Calc.Items.Count);
            Assert.Equal(100, calc.Kgn2Calc.SumXigd, 6);
            Assert.Equal(new[] { "С3+4", "гр. С5+", "гр. С6+", "гр. С7+", "гр. С8+", "гр. С10+" }, calc.Kgn2Calc.SumItems.Select(x => x.Name));
            Assert.Equal(100, calc.Kgn3Calc.SumXikgn, 6);
            Assert.Equal(48, calc.DcCheckC6C44Frac.Items.Count);
            Assert.Equal(21, calc.DistTableCheck.Items.Count);
            Assert.Equal(new[] { "Метан", "Этан" }, calc.CalibCheck.Items.Select(x => x.Name));
            Assert.True(calc.CalibCheck.Items[0].Grade);
            Assert.False(calc.CalibCheck.Items[1].Grade);
        }

        [Fact]
        public void NoGasChromatogramsStopTheGasResults()
        {
            var calc = Calculate(Without(Doc.DocType.GazChromotogramm1));

            Assert.Equal("В первой паре нет хроматограмм", calc.GdCheck.Result);
            Assert.True(calc.GdCalc.HasError);
            Assert.False(calc.DcCalc.HasError);
            Assert.False(calc.Kgn1Calc.HasError);
        }

        [Fact]
        public void MissingAlkaneTimeStopsTheGroupCheck()
        {
            var peaks = Heavy(1).Where(x => x.Item1 != "C9H20").ToList();
            var doc = Open(WriteStg(Path.Combine(NewFolder(), "c.stg"), "Проба", peaks), Doc.DocType.WatC62);
            var calc = Calculate(Without(Doc.DocType.WatC62, doc));

            Assert.True(calc.DcCheckC6C44Group.HasError);
            Assert.Equal("Время выхода C9H20 не задано", calc.DcCheckC6C44Group.Result);
            Assert.Equal("Ошибка в проверки ДК C6-C44 групповой состав", calc.DcCalc.Result);
        }

        [Fact]
        public void LightPartOfHundredOrMoreStopsTheCondensateChecks()
        {
            var calc = Calculate(Full, 60, 40);

            Assert.True(calc.DcCheckC6C44Group.HasError);
            Assert.StartsWith("Сумма компонентов С1-С5", calc.DcCheckC6C44Frac.Result);
            Assert.True(calc.Kgn4Calc.HasError);
        }

        [Fact]
        public void CalibrationComponentMissingFromOneRunIsAnError()
        {
            var path = WriteStg(Path.Combine(NewFolder(), "d.stg"), "Калибровка", new[] { P("Метан", 10, 1) });
            var calc = Calculate(Without(Doc.DocType.Calib, First(Doc.DocType.Calib), Open(path, Doc.DocType.Calib)));

            Assert.True(calc.CalibCheck.HasError);
            Assert.Equal("Компонента <Этан> нет на 2 хромотограмме.", calc.CalibCheck.Result);
        }

        [Fact]
        public void OneTwoAndThreeParallelRuns()
        {
            var one = Calculate(Full).DcCheckC1C5;
            Assert.Equal(2, one.CountPair);
            Assert.Equal(0.25, one.Items[0].AverageC, 6);
            Assert.Equal(0.5, one.Items[0].Convergence, 6);

            var water = First(Doc.DocType.WatC1);
            var three = Calculate(Full.Concat(new[]
            {
                As(water, Doc.DocType.WatC1), As(water, Doc.DocType.WatC1),
                As(First(Doc.DocType.GazChromotogramm2), Doc.DocType.GazChromotogramm3),
                As(First(Doc.DocType.WatC62), Doc.DocType.WatC63)
            }));
            Assert.Equal(3, three.DcCheckC1C5.CountPair);
            Assert.Equal(0.5, three.DcCheckC1C5.Items[0].AverageC, 6);
            Assert.Equal(0, three.DcCheckC1C5.Items[0].Convergence, 6);
            Assert.Equal(0.1 * 3.3 / 2.8, three.DcCheckC1C5.Items[0].Tolerance, 6);
            Assert.Equal(3, three.GdCheck.CountPair);
            Assert.Equal(3, three.DcCheckC6C44Group.CountPair);
            Assert.False(three.Kgn4Calc.HasError);
        }

        [Theory]
        [InlineData(0.0099, 30, 30, 0.02)]
        [InlineData(0.01, 20, 30, 0.02)]
        [InlineData(0.1, 10, 15, 0.1)]
        [InlineData(1, 5, 8, 0.3)]
        [InlineData(5, 5, 5, 0.5)]
        [InlineData(10, 2, 5, 0.5)]
        [InlineData(50, 1, 5, 0.5)]
        public void ToleranceBands(double averageC, double gas, double c6C44, double c1C5)
        {
            Assert.Equal(gas, GdInitialItem.CalcTolerance(2, averageC));
            Assert.Equal(c6C44, DcInitialItemC6C44.CalcTolerance(2, averageC));
            Assert.Equal(c1C5, DcInitialItemC1C5.CalcTolerance(2, averageC));
            Assert.Equal(gas * 3.3 / 2.8, GdInitialItem.CalcTolerance(3, averageC), 9);
        }

        [Theory]
        [InlineData(0.0099, 50, 10)]
        [InlineData(0.01, 25, 10)]
        [InlineData(0.1, 10, 5)]
        [InlineData(1, 5, 3)]
        [InlineData(10, 2, 2)]
        public void DeltaAndLimitBands(double x, double delta, double limit)
        {
            Assert.Equal(delta, Kgn1Item.CalcDelta(x));
            Assert.Equal(delta, Kgn3Item.CalcDelta(x));
            Assert.Equal(delta, Kgn4Item.CalcDelta(x));
            Assert.Equal(limit, CalibItem.GetLimit(x));
        }
    }
}
