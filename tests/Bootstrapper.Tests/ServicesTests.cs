/*
 * Checks two services directly: FileLogService writes a timestamped line for each entry into a
 * named file in the temp folder, and UpdateNotifierSettingsService adds the notifier command to
 * the current user's Run key and removes it again.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using ZalreRia.EyeRace.Bootstrapper.Services;

public class ServicesTests
{
    [Fact]
    public void LogFileGetsTimestampedLinesInTheTempFolder()
    {
        // The Guid keeps the file name unique, so lines from earlier runs can't be read back here.
        var fileName = "EyeRaceInstallerTest_" + Guid.NewGuid().ToString("N") + ".txt";
        var log = new FileLogService(fileName);
        log.Info("Closing installer", null);
        log.Fatal("Unhandled", new InvalidOperationException("boom"));

        var path = Path.Combine(Path.GetTempPath(), fileName);
        var lines = File.ReadAllLines(path);
        File.Delete(path);
        // The expected form is date, time with milliseconds, level and message, for example
        // "2020-01-31 09:05:07.123 INFO Closing installer".
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} INFO Closing installer$", lines[0]);
        // Contains rather than Matches, because the exception's text follows the message.
        Assert.Contains("FATAL Unhandled System.InvalidOperationException: boom", lines[1]);
    }

    [Fact]
    public void UpdateNotifierStartsWithWindowsOnlyWhileEnabled()
    {
        using (var installer = new InstallerFixture())
        {
            // Called with no entries, it still writes the appSettings that supply the notifier
            // command.
            installer.WriteConfig();
            var service = new UpdateNotifierSettingsService();
            service.SetAutomaticUpdatesEnabled(true);
            using (var run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                Assert.Equal(InstallerFixture.NotifierCommand, run.GetValue("EyeRaceUpdateNotifier"));
                // The key was opened before the change and is read again, so the assertion sees
                // the value removed.
                service.SetAutomaticUpdatesEnabled(false);
                Assert.Null(run.GetValue("EyeRaceUpdateNotifier"));
            }
        }
    }
}
