using System.IO;
using System.Linq;
using dcch30_gost5_5_2007.Code;
using Xunit;
using static dcch30_gost5_5_2007.Tests.TestData;

namespace dcch30_gost5_5_2007.Tests
{
    public class ChromatogramTests
    {
        private static readonly System.Tuple<string, double, double, double>[] Peaks =
        {
            P("Метан", 12.5, 1.5), P("", 0, 2.5, 4), P("Диоксид углерода", 3.25, 4)
        };

        [Fact]
        public void ReadAllGivesPassportPeaksAndAreasFromTheSignal()
        {
            var path = WriteStg(Path.Combine(NewFolder(), "a.stg"), "Скважина 7", Peaks);
            var chromatogram = Open(path, Doc.DocType.WatC1).Chromatogram;

            Assert.Equal("Скважина 7", chromatogram.Passport.Sample1);
            Assert.Equal("Иванов", chromatogram.Passport.Operator);
            Assert.Equal("Станция", chromatogram.Passport.Station);
            Assert.Equal(AnalysisDate.ToLocalTime(), chromatogram.Passport.AnDate);
            Assert.Equal(new[] { "Метан", "", "Диоксид углерода" }, chromatogram.Peaks.Select(x => x.Comment));
            Assert.Equal(new[] { 12.5, 0, 3.25 }, chromatogram.Peaks.Select(x => x.Concent));
            Assert.Equal(new[] { 0, 1, 2 }, chromatogram.Peaks.Select(x => x.Number));
            Assert.Equal("тест", chromatogram.Peaks[2].DopParams["Источник"]);
            for (int i = 0; i < Peaks.Length; i++)
            {
                Assert.Equal(Peaks[i].Item3, chromatogram.Peaks[i].Time, 6);
                Assert.Equal(Peaks[i].Item4, chromatogram.Peaks[i].Height, 6);
                // A triangle 2 * HalfWidth wide on a zero baseline.
                Assert.Equal(Peaks[i].Item4 * HalfWidth, chromatogram.Peaks[i].Area, 6);
            }
        }

        [Fact]
        public void HeaderlessPeakTableReadsTheSameRecords()
        {
            var path = WriteStg(Path.Combine(NewFolder(), "b.stg"), "Скважина 7", Peaks, true);
            var peaks = Open(path, Doc.DocType.WatC1).Chromatogram.Peaks;

            Assert.Equal(new[] { "Метан", "", "Диоксид углерода" }, peaks.Select(x => x.Comment));
            Assert.Equal(new[] { 12.5, 0, 3.25 }, peaks.Select(x => x.Concent));
            Assert.Equal(4.0, peaks[2].Time, 6);
            Assert.Empty(peaks[2].DopParams);
        }

        [Fact]
        public void LatticeInterpolatesBetweenSamplesAndHoldsAtTheEnds()
        {
            var lattice = new Lattice { T0 = 1, Dt = 0.5, DataArray = new[] { 2.0, 4, 10 } };

            Assert.Equal(3, lattice[1.25], 6);
            Assert.Equal(7, lattice[1.75], 6);
            Assert.Equal(2, lattice[0.0], 6);
            Assert.Equal(10, lattice[5.0], 6);
            Assert.Equal(2.0, lattice.GetTime(2), 6);
        }

        [Fact]
        public void FileThatIsNotACompoundFileLeavesNoChromatogram()
        {
            var path = Path.Combine(NewFolder(), "broken.stg");
            File.WriteAllText(path, "not a compound file");

            Assert.Null(new DirInfo(new FileInfo(path)).File);
        }
    }
}
