/*
 * Drives the installer's view models the way the window would, with a fresh InstallerFixture for
 * each test. The license page and the finalize page raise MoveNext when the user accepts or
 * finishes. The wizard test feeds the installation page from a real InstallationRunner and records
 * its property changes and error dialogs. Its MoveNext handler then swaps the window's current
 * page to the finalize page.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZalreRia.EyeRace.Bootstrapper.Installation;
using ZalreRia.EyeRace.Bootstrapper.Presentation.ViewModels;
using ZalreRia.EyeRace.Bootstrapper.Presentation.ViewModels.GuideViewModels;
using ZalreRia.EyeRace.Bootstrapper.Services;

public class ViewModelTests : IDisposable
{
    /// <summary>
    /// xUnit creates the class again for each test, so every test gets its own folder and
    /// configuration, and Dispose cleans them up.
    /// </summary>
    private readonly InstallerFixture _installer = new InstallerFixture();

    public void Dispose()
    {
        _installer.Dispose();
    }

    [Fact]
    public void LicenseShowsTheShippedTextAndAcceptMovesOn()
    {
        var license = new LicenseViewModel(_installer.Log);
        var moved = false;
        license.MoveNext += (sender, args) => moved = true;
        Assert.Contains("License Agreement", license.LicenseText);

        license.Accept();
        Assert.True(moved);
    }

    [Fact]
    public void WizardFollowsTheRunToTheFinalizePage()
    {
        // Driver's script exits with 1 so its failure is reported, while Game still runs and, with
        // isEyeRace, marks the game as installed.
        _installer.WriteConfig(_installer.Entry(1, "Driver", exitCode: 1), _installer.Entry(2, "Game", "isEyeRace=\"true\""));
        var runner = new InstallationRunner(_installer.Log);
        var dialogs = new RecordingDialogs();
        var installation = new InstallationViewModel(runner, dialogs);
        var finalize = new FinalizeViewModel(runner);
        var changed = new List<string>();
        // Each record joins the changed property's name with the progress and file shown at that
        // moment, so a check can tell what the page showed together.
        installation.PropertyChanged += (sender, args) => changed.Add(args.PropertyName + " " + installation.Progress + " " + installation.CurrentFile);
        var window = new MainWindowViewModel { Current = installation };
        installation.MoveNext += (sender, args) => window.Current = finalize;

        _installer.Install(runner);
        // Both entries have relative size 1, so the expected 50 matches one of two equal shares
        // done while Game is the current file.
        Assert.Contains("Progress 50 Game", changed);
        Assert.Contains("Installation failed: The installation of Driver failed with exit code 1.", dialogs.Errors);
        Assert.Same(finalize, window.Current);
        Assert.True(finalize.IsEyeRaceInstalled);

        var finished = false;
        finalize.MoveNext += (sender, args) => finished = true;
        finalize.Finish();
        Assert.True(finished);
    }

    private sealed class RecordingDialogs : IDialogService
    {
        public readonly List<string> Errors = new List<string>();

        public void ShowErrorMessage(string title, string message) { Errors.Add(title + ": " + message); }

        /// <summary>
        /// Always answers yes, so no option question can stop the run.
        /// </summary>
        public bool ShowOptionDialog(string title, string message) { return true; }
    }
}
