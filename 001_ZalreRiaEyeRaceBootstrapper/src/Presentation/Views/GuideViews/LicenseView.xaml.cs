namespace ZalreRia.EyeRace.Bootstrapper.Presentation.Views.GuideViews
{
    using System.Windows;
    using Bootstrapper.Presentation.ViewModels.GuideViewModels;

    /// <summary>
    /// License page: the license text and the accept button.
    /// </summary>
    public partial class LicenseView
    {
        public LicenseView()
        {
            InitializeComponent();
        }

        private void AcceptClick(object sender, RoutedEventArgs e)
        {
            ((LicenseViewModel)DataContext).Accept();
        }
    }
}
