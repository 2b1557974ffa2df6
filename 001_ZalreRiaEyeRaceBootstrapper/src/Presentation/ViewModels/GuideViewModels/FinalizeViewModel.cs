/*
 * Copies the installer's result for the finalize page: when the runner raises
 * InstallationCompleted, IsEyeRaceInstalled is read and announced to the view, and Finish raises
 * MoveNext so the wizard can move on.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Presentation.ViewModels.GuideViewModels
{
    using System;
    using Bootstrapper.Installation;

    /// <summary>
    /// Finalize page: tells whether the game is installed after the run; finishing moves on.
    /// </summary>
    public class FinalizeViewModel : ViewModelBase
    {
        public FinalizeViewModel(IInstallationRunner installationRunner)
        {
            // The handler is attached here, so this view model must exist before the run
            // completes; after a cancel the event never comes and the flag stays false.
            installationRunner.InstallationCompleted += (sender, args) =>
                {
                    IsEyeRaceInstalled = installationRunner.IsEyeRaceInstalled;
                    OnPropertyChanged(nameof(IsEyeRaceInstalled));
                };
        }

        public event EventHandler MoveNext;

        public bool IsEyeRaceInstalled { get; private set; }

        public void Finish()
        {
            MoveNext?.Invoke(this, EventArgs.Empty);
        }
    }
}
