namespace ZalreRia.EyeRace.Bootstrapper.Presentation.Views.GuideViews
{
    using System.Windows;
    using Bootstrapper.Presentation.ViewModels.GuideViewModels;

    /// <summary>
    /// Finalize page: the result for the game and the finish button.
    /// </summary>
    public partial class FinalizeView
    {
        public FinalizeView()
        {
            InitializeComponent();
        }

        private void FinishClick(object sender, RoutedEventArgs e)
        {
            ((FinalizeViewModel)DataContext).Finish();
        }
    }
}
