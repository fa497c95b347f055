/*
 * Code-behind for the main WPF window; it only loads the layout declared in XAML.
 */
using System.Windows;

namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// Логика взаимодействия для MainWindowView.xaml
    /// </summary>
    public partial class MainWindowView : Window
    {
        public MainWindowView()
        {
            // Builds the XAML-declared elements, so it must run before anything touches them.
            InitializeComponent();
        }
    }
}
