/*
 * Starts the installer as a WPF application: the constructor hooks up logging of unhandled
 * exceptions, builds the services and shows a three-page wizard window. The license, installation
 * and finalize view models each raise MoveNext, and the handlers wired in CreateMainWindow either
 * swap the page held by the main window view model or end the application. The license step first
 * scans the uninstall registry entries and, on a conflicting product, quits instead of starting
 * the installation runner. The flag _showDialogBeforeExit is shared by these handlers and
 * WindowClosing, and it decides whether closing asks for confirmation.
 */
namespace ZalreRia.EyeRace.Bootstrapper
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Threading;
    using Bootstrapper.Installation;
    using Bootstrapper.Presentation.ViewModels;
    using Bootstrapper.Presentation.ViewModels.GuideViewModels;
    using Bootstrapper.Presentation.Views;
    using Bootstrapper.Presentation.Views.GuideViews;
    using Bootstrapper.Services;
    using Microsoft.Win32;

    public class App : Application
    {
        private const string RegistryUninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string TgisProductName = "ZalreRia Gaze Interaction Software";
        private const string LegacyTgisProductName = "Tobii Gaze Interaction Software";

        private readonly IDialogService _dialogService;
        private readonly ILogService _logService;
        private readonly IInstallationRunner _installationRunner;
        /// <summary>
        /// Starts true, so closing asks for confirmation; it is cleared when the installation page
        /// reports completion or when a blocked install forces an exit.
        /// </summary>
        private bool _showDialogBeforeExit = true;

        public App()
        {
            // Both handlers only log. The dispatcher handler leaves Handled unset, so the
            // exception still ends the application.
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            // Only the dispatcher thread gets the invariant culture, so formatting done on that
            // thread does not follow the user's regional settings.
            Current.Dispatcher.Thread.CurrentCulture = CultureInfo.InvariantCulture;

            _dialogService = new DialogService();
            // The log file name embeds the local start time down to the second, so runs started in
            // different seconds write to different files.
            _logService = new FileLogService("EyeRaceInstaller_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".txt");
            _installationRunner = new InstallationRunner(_logService);

            var window = CreateMainWindow();
            window.Show();

            // In explicit mode, closing the main window does not end the process by itself; the
            // process ends through the Shutdown calls in WindowClosing and the MoveNext handlers.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        private Window CreateMainWindow()
        {
            var licenseViewModel = new LicenseViewModel(_logService);
            var installationViewModel = new InstallationViewModel(_installationRunner, _dialogService);
            var finalizeViewModel = new FinalizeViewModel(_installationRunner);


            var licenseView = new LicenseView() { DataContext = licenseViewModel };
            var installationView = new InstallationView() { DataContext = installationViewModel };
            var finalizeView = new FinalizeView() { DataContext = finalizeViewModel };

            var mainWindowViewModel = new MainWindowViewModel() { Current = licenseView };
            var mainWindow = new MainWindow() { DataContext = mainWindowViewModel };

            // If a conflicting product is found in the registry, the installer ends; otherwise the
            // installation page is shown and the runner starts.
            licenseViewModel.MoveNext += (sender, args) =>
                                             {
                                                 //check if the user has the TGIS installed
                                                 if (CheckIfTgisInstalled())
                                                 {
                                                     _dialogService.ShowErrorMessage("Can't install Eye Race",
                                                         "This game is not compatible with your current setup.");
                                                     // Cleared before Shutdown, so WindowClosing does not
                                                     // ask for confirmation if it runs during this exit.
                                                     _showDialogBeforeExit = false;

                                                     this.Shutdown();
                                                 }
                                                 else
                                                 {
                                                    mainWindowViewModel.Current = installationView;
                                                    _installationRunner.StartInstallationProcess();
                                                 }
                                             };

            // Completion of the installation page moves to the finalize page, stops closing from
            // asking for confirmation and turns on automatic start of the update notifier.
            installationViewModel.MoveNext += (sender, args) =>
                {
                    mainWindowViewModel.Current = finalizeView;
                    _showDialogBeforeExit = false;
                    SetupUpdateNotifierAutoStart();
                };

            finalizeViewModel.MoveNext += (sender, args) =>
                {
                    Shutdown();
                };

            mainWindow.Closing += WindowClosing;

            return mainWindow;
        }


        /// <summary>
        /// Any exception is logged and swallowed, so a failure here does not stop the move to the
        /// finalize page.
        /// </summary>
        private void SetupUpdateNotifierAutoStart()
        {
            try
            {
                new UpdateNotifierSettingsService().SetAutomaticUpdatesEnabled(true);
            }
            catch (Exception ex)
            {
                _logService.Error("Failed to setup Update Notifier to auto start", ex);
            }
        }

        /// <summary>
        /// Walks each subkey of the machine-wide uninstall key and compares its DisplayName,
        /// ignoring case, with the current and the legacy product name. The first match is logged
        /// and returns true; false means no subkey matched.
        /// </summary>
        private bool CheckIfTgisInstalled()
        {
            // Empty means no match yet; the check below returns as soon as it is set.
            string TIA_NAME = string.Empty;

            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(RegistryUninstallPath))
            {
                string[] subValues = rk.GetSubKeyNames();
                foreach (var sub in subValues)
                {
                    using (RegistryKey sub_key = rk.OpenSubKey(sub))
                    {
                        // OpenSubKey returns null when a listed subkey can no longer be found, so
                        // such entries are skipped.
                        if (sub_key != null)
                        {
                            var keyValue = sub_key.GetValue("DisplayName");
                            if (keyValue != null)
                            {
                                var valueToString = sub_key.GetValue("DisplayName").ToString();
                                if (valueToString.Equals(TgisProductName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    TIA_NAME = TgisProductName;
                                }

                                if (valueToString.Equals(LegacyTgisProductName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    TIA_NAME = LegacyTgisProductName;
                                }

                                if (!string.IsNullOrEmpty(TIA_NAME))
                                {
                                    this._logService.Error(string.Format("Eye Race installation is blocked because {0} is already installed.", TIA_NAME), null);
                                    return true;
                                }
                            }
                        }
                    }
                }
                
            }

            return false;            
        }

        /// <summary>
        /// While _showDialogBeforeExit is set, a refusal in the dialog cancels the close. Any
        /// accepted close, including ones after installation finished, tells the runner to cancel
        /// and then ends the application.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            this._logService.Info("Closing installer", null);

            if ((_showDialogBeforeExit && !_dialogService.ShowOptionDialog("Exit", "Do you really want to exit the installation?")))
            {
                this._logService.Info("Closing installer cancelled by user", null);
                e.Cancel = true;
            }
            else
            {
                this._installationRunner.CancelInstallationProcess();
                this.Shutdown();
            }
        }

        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is typed object; the as cast passes null when something other than
            // an Exception was thrown.
            this._logService.Fatal("Unhandled exception in current appdomain", unhandledExceptionEventArgs.ExceptionObject as Exception);
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs dispatcherUnhandledExceptionEventArgs)
        {
            this._logService.Fatal("Unhandled exception in dispatcher", dispatcherUnhandledExceptionEventArgs.Exception);
        }
    }
}
