namespace ZalreRia.EyeRace.Bootstrapper.Services
{
    using System.Configuration;
    using Microsoft.Win32;

    /// <summary>
    /// Turns the update notifier's start with Windows on or off through the current user's Run key;
    /// the command comes from the UpdateNotifierCommand app setting.
    /// </summary>
    public class UpdateNotifierSettingsService
    {
        private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string ValueName = "EyeRaceUpdateNotifier";

        public void SetAutomaticUpdatesEnabled(bool enabled)
        {
            using (var runKey = Registry.CurrentUser.CreateSubKey(RunKeyPath))
            {
                if (enabled)
                {
                    runKey.SetValue(ValueName, ConfigurationManager.AppSettings["UpdateNotifierCommand"]);
                }
                else
                {
                    runKey.DeleteValue(ValueName, false);
                }
            }
        }
    }
}
