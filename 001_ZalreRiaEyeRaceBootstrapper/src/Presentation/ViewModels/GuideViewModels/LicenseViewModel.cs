/*
 * Reads License.txt once in the constructor from the installer's base directory. Accept logs the
 * acceptance and raises MoveNext for the wizard to go on.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Presentation.ViewModels.GuideViewModels
{
    using System;
    using System.IO;
    using Bootstrapper.Services;

    /// <summary>
    /// License page: shows License.txt from beside the installer; accepting moves on.
    /// </summary>
    public class LicenseViewModel : ViewModelBase
    {
        private readonly ILogService _logService;

        public LicenseViewModel(ILogService logService)
        {
            _logService = logService;
            try
            {
                // Only IOException, such as a missing file, is caught; LicenseText then stays
                // null. Other exceptions, such as UnauthorizedAccessException, leave the
                // constructor.
                LicenseText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "License.txt"));
            }
            catch (IOException ex)
            {
                _logService.Error("Failed to read the license text", ex);
            }
        }

        public event EventHandler MoveNext;

        public string LicenseText { get; private set; }

        public void Accept()
        {
            _logService.Info("License accepted", null);
            MoveNext?.Invoke(this, EventArgs.Empty);
        }
    }
}
