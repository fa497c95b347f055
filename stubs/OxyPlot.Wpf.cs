// Stand-in for OxyPlot.Wpf (PlotView) and OxyPlot's XpsExporter.Print, which no registry serves
// for OxyPlot 2.x on .NET Framework. Written from the project's callers (GraphView, GraphViewModel):
// a plain renderer that draws each LineSeries as a polyline scaled to the element's size, and a
// plain printer that prints such a view through WPF's PrintDialog. The model comes from the served
// OxyPlot.Core 2.2.0.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OxyPlot.Series;

namespace OxyPlot.Wpf
{
    public class PlotView : FrameworkElement
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model",
            typeof(PlotModel), typeof(PlotView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        private static readonly Brush[] Brushes =
        {
            System.Windows.Media.Brushes.Blue, System.Windows.Media.Brushes.Red,
            System.Windows.Media.Brushes.Green, System.Windows.Media.Brushes.Black
        };

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(System.Windows.Media.Brushes.White, null, new Rect(0, 0, ActualWidth, ActualHeight));
            if (Model == null) return;
            var lines = Model.Series.OfType<LineSeries>().ToList();
            var points = lines.SelectMany(x => x.Points).ToList();
            if (points.Count == 0) return;
            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X);
            double minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            var sx = maxX > minX ? ActualWidth / (maxX - minX) : 0;
            var sy = maxY > minY ? ActualHeight / (maxY - minY) : 0;
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].Points.Count == 0) continue;
                var geometry = new StreamGeometry();
                using (var ctx = geometry.Open())
                {
                    var screen = lines[i].Points.Select(p => new Point((p.X - minX) * sx, ActualHeight - (p.Y - minY) * sy)).ToList();
                    ctx.BeginFigure(screen[0], false, false);
                    ctx.PolyLineTo(screen.Skip(1).ToList(), true, false);
                }
                dc.DrawGeometry(null, new Pen(Brushes[i % Brushes.Length], 1.5), geometry);
            }
        }
    }
}

namespace OxyPlot.Xps
{
    public static class XpsExporter
    {
        public static void Print(PlotModel model, double width, double height)
        {
            var view = new OxyPlot.Wpf.PlotView { Model = model, Width = width, Height = height };
            view.Measure(new Size(width, height));
            view.Arrange(new Rect(0, 0, width, height));
            view.UpdateLayout();
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintVisual(view, model != null ? model.Title : "");
        }
    }
}
