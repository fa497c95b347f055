using System.Windows;

namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// The settings dialog; its named elements bind to ConfigViewModel by convention.
    /// </summary>
    public partial class ConfigView : Window
    {
        public ConfigView()
        {
            InitializeComponent();
        }
    }
}
