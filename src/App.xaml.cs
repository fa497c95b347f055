using System.Windows;

namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// The bootstrapper is created here rather than in a resource, so it hooks Startup before the
    /// application starts; it shows the main window itself (no StartupUri).
    /// </summary>
    public partial class App : Application
    {
        private readonly MefBootstrapper _bootstrapper;

        public App()
        {
            _bootstrapper = new MefBootstrapper();
        }
    }
}
