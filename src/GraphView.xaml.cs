using System.Windows;

namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// The graph window; the print button binds to GraphViewModel.PrintPlotModel by convention.
    /// </summary>
    public partial class GraphView : Window
    {
        public GraphView()
        {
            InitializeComponent();
        }
    }
}
