using System.Windows;

namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// The open dialog; the tree's selected folder reaches the view model through BindingReflector.
    /// </summary>
    public partial class OpenDialogView : Window
    {
        public OpenDialogView()
        {
            InitializeComponent();
        }
    }
}
