/*
 * Passes the runner's events on to the page. Each progress event copies Progress and CurrentFile
 * from the runner and raises change notifications for both. Each failure message is shown in an
 * error dialog, and completion raises MoveNext. The handlers run on whatever thread the runner
 * raises on, which is the UI thread when the runner was started from it.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Presentation.ViewModels.GuideViewModels
{
    using System;
    using Bootstrapper.Installation;
    using Bootstrapper.Services;

    /// <summary>
    /// Installation page: follows the runner's progress, shows each failure, and moves on when the
    /// run completes.
    /// </summary>
    public class InstallationViewModel : ViewModelBase
    {
        private readonly IInstallationRunner _installationRunner;
        private readonly IDialogService _dialogService;

        public InstallationViewModel(IInstallationRunner installationRunner, IDialogService dialogService)
        {
            _installationRunner = installationRunner;
            _dialogService = dialogService;
            _installationRunner.ProgressChanged += OnProgressChanged;
            // One dialog is shown per failed entry. The runner posts and does not wait, so
            // installation goes on while a dialog is open.
            _installationRunner.InstallationFailed += (sender, message) => _dialogService.ShowErrorMessage("Installation failed", message);
            _installationRunner.InstallationCompleted += (sender, args) => MoveNext?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler MoveNext;

        public double Progress { get; private set; }

        public string CurrentFile { get; private set; }

        private void OnProgressChanged(object sender, EventArgs e)
        {
            Progress = _installationRunner.Progress;
            CurrentFile = _installationRunner.CurrentFile;
            // Both notifications follow the assignments, so bindings read the values just copied.
            OnPropertyChanged(nameof(Progress));
            OnPropertyChanged(nameof(CurrentFile));
        }
    }
}
