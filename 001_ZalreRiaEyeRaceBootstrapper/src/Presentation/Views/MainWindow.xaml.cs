namespace ZalreRia.EyeRace.Bootstrapper.Presentation.Views
{
    /// <summary>
    /// The installer's window; shows the current wizard page.
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
