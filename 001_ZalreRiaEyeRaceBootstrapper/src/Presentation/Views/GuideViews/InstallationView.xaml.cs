namespace ZalreRia.EyeRace.Bootstrapper.Presentation.Views.GuideViews
{
    /// <summary>
    /// Installation page: the file being installed and the progress.
    /// </summary>
    public partial class InstallationView
    {
        public InstallationView()
        {
            InitializeComponent();
        }
    }
}
