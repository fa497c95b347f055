using System.Collections.Generic;
using System.IO;
using System.Linq;
using dcch30_gost5_5_2007.Calc;
using dcch30_gost5_5_2007.Code;
using OxyPlot.Series;
using Xunit;
using static dcch30_gost5_5_2007.Tests.TestData;

namespace dcch30_gost5_5_2007.Tests
{
    public class GraphTests
    {
        [Fact]
        public void CalibGraphHasALinePerRunWithTheAlkanesTimedInIt()
        {
            var folder = NewFolder();
            var runs = new List<Chromatogram>
            {
                Open(WriteStg(Path.Combine(folder, "1.stg"), "1", Heavy(1)), Doc.DocType.WatC61).Chromatogram,
                Open(WriteStg(Path.Combine(folder, "2.stg"), "2", Heavy(1).Where(x => x.Item1 != "C7H16").ToList()), Doc.DocType.WatC62).Chromatogram
            };
            var points = CollectionBuilder.BuildBoilingPointAlkanes();
            Calculation.GetTimeFromPeaks(runs, points);

            var graph = new GraphViewModel();
            graph.InitCalibGraph(points);

            var lines = graph.PlotModel.Series.Cast<LineSeries>().ToList();
            Assert.Equal(2, lines.Count);
            Assert.Equal(16, lines[0].Points.Count);
            Assert.Equal(15, lines[1].Points.Count);
            Assert.Equal(2.0, lines[0].Points[0].X, 6);
            Assert.Equal(36.1, lines[0].Points[0].Y, 6);
            Assert.DoesNotContain(lines[1].Points, x => x.Y == 98.4);
            Assert.Null(lines[0].InterpolationAlgorithm);
        }

        [Fact]
        public void DistGraphIsCumulativeAndSkipsEmptyFractions()
        {
            var items = new List<DcInitialItemC6C44>
            {
                new DcInitialItemC6C44 { Name = "45-60", AverageC = 2 },
                new DcInitialItemC6C44 { Name = "60-70", AverageC = 0 },
                new DcInitialItemC6C44 { Name = "70-80", AverageC = 3 }
            };

            var graph = new GraphViewModel();
            graph.InitDistGraph(items);

            var points = ((LineSeries) graph.PlotModel.Series.Single()).Points;
            Assert.Equal(new[] { 2.0, 5.0 }, points.Select(x => x.X));
            Assert.Equal(new[] { 60.0, 80.0 }, points.Select(x => x.Y));
        }
    }
}
