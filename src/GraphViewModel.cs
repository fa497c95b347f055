/*
 * Builds OxyPlot models for two charts: a calibration graph of time against boiling temperature,
 * and a distillation curve of cumulative mass fraction against temperature. Each Init method
 * replaces PlotModel, so PrintPlotModel prints whichever chart was built last, and it needs one
 * Init call first.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using dcch30_gost5_5_2007.Code;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xps;

namespace dcch30_gost5_5_2007
{
    class GraphViewModel : Screen
    {
        public PlotModel PlotModel { get; private set; }

        public void InitCalibGraph(IEnumerable<BoilingPointAlkanes> points)
        {
            var arrayPoints = points.ToList();
            DisplayName = "Градуировочный график";

            PlotModel = new PlotModel { Title = DisplayName };
            // The number of series is the length of the first Time array found. If no item has a
            // Time array, First throws InvalidOperationException.
            var count =
                arrayPoints.First(x => x.Time != null).Time.Count();
            for (int i = 0; i < count; i++)
            {
                var line = new LineSeries();
                // Items with a null value at index i are left out, so each line joins only the
                // points that exist for that index.
                foreach (var boilingPointAlkane in arrayPoints.Where(x => x.Time != null && x.Time[i] != null))
                {
                    line.Points.Add(new DataPoint(boilingPointAlkane.Time[i].GetValueOrDefault(), boilingPointAlkane.Temp));
                }
                // With no interpolation algorithm set, the points are joined by straight segments.
                line.InterpolationAlgorithm = null;
                PlotModel.Series.Add(line);
            }
            PlotModel.Axes.Add(new LinearAxis
            {
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                Position = AxisPosition.Bottom,
                Title = "Время",
                Unit = "мин"
            });
            PlotModel.Axes.Add(new LinearAxis
            {
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                Title = "Температура кипения",
                Unit = "°C"
            });
        }

        public void InitDistGraph(IEnumerable<DcInitialItemC6C44> items)
        {
            DisplayName = "Кривая разгонки";
            PlotModel = new PlotModel { Title = DisplayName };

            var line = new LineSeries();

            double batch = 0;

            // Items with AverageC equal to 0 are skipped. batch keeps a running total, so AverageC
            // values of 2 and 3 give x values of 2 and 5.
            foreach(var item in items.Where(x=>x.AverageC != 0))
            {
                batch += item.AverageC;
                
                double temp = 0;
                // The temperature is the text after the first '-', so a name ending "-180" gives
                // 180. With no '-' the whole name is parsed, and text that cannot be parsed gives
                // 0.
                double.TryParse(item.Name.Substring(item.Name.IndexOf('-') + 1), out temp);
                line.Points.Add(new DataPoint(batch, temp));
            }

            line.InterpolationAlgorithm = null;

            PlotModel.Axes.Add(new LinearAxis
            {
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                Position = AxisPosition.Bottom,
                Title = "Масс. доля",
                Unit = "%"
            });
            PlotModel.Axes.Add(new LinearAxis
            {
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                Title = "Температура",
                Unit = "°C"
            });
            PlotModel.Series.Add(line);
        }

        public void PrintPlotModel()
        {
            // Prints the current model at 600 by 600 through the XPS exporter.
            XpsExporter.Print(PlotModel, 600, 600);
        }
    }
}
