/*
 * Each test writes a configuration of file entries through the fixture, sometimes registers
 * already installed programs, runs an InstallationRunner and then checks which installers the
 * fixture recorded as run, in what order, and which failure messages came back. xUnit creates a
 * new instance of the class for each test and disposes it afterwards, so every test gets its own
 * fixture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Xunit;
using ZalreRia.EyeRace.Bootstrapper.Configuration;
using ZalreRia.EyeRace.Bootstrapper.Installation;

public class InstallationRunnerTests : IDisposable
{
    /// <summary>
    /// All setup in a test goes through this one fixture: the configuration and any installed
    /// versions are written before Install or Start is called.
    /// </summary>
    private readonly InstallerFixture _installer = new InstallerFixture();

    public void Dispose()
    {
        _installer.Dispose();
    }

    [Fact]
    public void FilesSectionListsTheConfiguredFilesOnly()
    {
        _installer.WriteConfig(_installer.Entry(1, "A"), _installer.Entry(2, "B"));
        var files = FileConfigurationHelper.GetCollectionInFilesSection("files");
        Assert.Equal(new[] { "A", "B" }, new[] { files[0].DisplayName, files[1].DisplayName });
        Assert.Equal(2, files.Count);
        // A section name that does not exist gives an empty collection rather than null.
        Assert.Equal(0, FileConfigurationHelper.GetCollectionInFilesSection("missing").Count);
    }

    [Fact]
    public void InstallsFilesInOrderWithWeightedProgress()
    {
        _installer.WriteConfig(_installer.Entry(1, "Driver"), _installer.Entry(2, "Game", "isEyeRace=\"true\"", size: 3));
        var runner = new InstallationRunner(_installer.Log);
        var progress = new List<string>();
        runner.ProgressChanged += (sender, args) => progress.Add(runner.Progress + " " + runner.CurrentFile);

        Assert.Empty(_installer.Install(runner));
        Assert.Equal(new[] { "Driver install", "Game install" }, _installer.Runs);
        // Driver weighs 1 against Game's 3, so 4 parts in all: 0 before Driver starts, 1 of 4 (25)
        // once Driver is done and Game is current, 4 of 4 (100) at the end.
        Assert.Equal(new[] { "0 Driver", "25 Game", "100 Game" }, progress);
        Assert.True(runner.IsEyeRaceInstalled);
    }

    [Fact]
    public void FailedFilesAreReportedAndTheirDependentsSkipped()
    {
        _installer.WriteConfig(
            _installer.Entry(1, "Broken", exitCode: 3),
            _installer.Entry(2, "NeedsBroken", prerequisites: "<prerequisite identifier=\"1\" />"),
            "<file identifier=\"3\" displayName=\"Missing\" fileName=\"missing-installer\" relativeSize=\"1\" />",
            _installer.Entry(4, "Fine"),
            _installer.Entry(5, "NeedsFine", prerequisites: "<prerequisite identifier=\"4\" />"));

        var failures = _installer.Install();
        // Broken exits with code 3 and Missing names no runnable installer, so these two are the
        // failures, reported in configuration order. NeedsBroken is skipped without counting as a
        // failure, while Fine's success lets NeedsFine run.
        Assert.Equal(new[] { "Broken install", "Fine install", "NeedsFine install" }, _installer.Runs);
        Assert.Equal(2, failures.Count);
        Assert.Contains("exit code 3", failures[0]);
    }

    [Fact]
    public void InstalledVersionsDecideWhetherAFileIsReplaced()
    {
        _installer.RegisterInstalled("Current", "2.0");
        _installer.RegisterInstalled("Old Name", "1.0");
        _installer.RegisterInstalled("Kept", "1.0");
        _installer.WriteConfig(
            _installer.Entry(1, "Current", "version=\"1.5\" replacePreviousVersions=\"true\""),
            _installer.Entry(2, "Renamed", "version=\"2.0\" replacePreviousVersions=\"true\"", alternateNames: "<alternateName displayName=\"old name\" />"),
            _installer.Entry(3, "Kept", "version=\"2.0\""),
            _installer.Entry(4, "DependsOnKept", prerequisites: "<prerequisite identifier=\"3\" />"));

        Assert.Empty(_installer.Install());
        // Current is skipped because 2.0 is installed and the entry offers only 1.5. Renamed runs
        // because its alternate name matches "Old Name" regardless of case and 1.0 is older. Kept
        // is not replaced because replacePreviousVersions is absent, yet its installed copy
        // satisfies DependsOnKept.
        Assert.Equal(new[] { "Renamed install", "DependsOnKept install" }, _installer.Runs);
    }

    [Fact]
    public void UninstallsTheInstalledVersionFirst()
    {
        _installer.RegisterInstalled("Game", "1.0");
        _installer.WriteConfig(_installer.Entry(1, "Game",
            "version=\"2.0\" replacePreviousVersions=\"true\" uninstallBeforeInstall=\"true\" uninstallArguments=\"&quot;{0}&quot; uninstall\""));

        Assert.Empty(_installer.Install());
        Assert.Equal(new[] { "Game uninstall", "Game install" }, _installer.Runs);
    }

    [Fact]
    public void RunningRequiredProcessFailsTheFile()
    {
        _installer.WriteConfig(_installer.Entry(1, "Game", "requireClosedProcess=\"sleep\""));
        // A real sleep process must be running for requireClosedProcess to find it; the finally
        // block kills it so that it does not outlive the test.
        using (var sleep = Process.Start("sleep", "30"))
        {
            try
            {
                Assert.Contains("close sleep", Assert.Single(_installer.Install()));
                Assert.Empty(_installer.Runs);
            }
            finally
            {
                sleep.Kill();
            }
        }
    }

    [Fact]
    public void CancelStopsBeforeTheNextFile()
    {
        _installer.WriteConfig(_installer.Entry(1, "Slow"), _installer.Entry(2, "Never"));
        var runner = new InstallationRunner(_installer.Log);
        var completed = false;
        runner.InstallationCompleted += (sender, args) => completed = true;
        // Cancelling at the first progress report still lets Slow run: cancellation is only
        // checked before the next file.
        runner.ProgressChanged += (sender, args) => runner.CancelInstallationProcess();
        _installer.Start(runner);

        // Start does not wait for the run, so this waits at most 10000 ms for the cancellation
        // line in the log.
        SpinWait.SpinUntil(() => _installer.Log.Lines.Contains("INFO Installation cancelled"), 10000);
        Assert.Equal(new[] { "Slow install" }, _installer.Runs);
        // A cancelled run does not raise InstallationCompleted.
        Assert.False(completed);
    }
}
