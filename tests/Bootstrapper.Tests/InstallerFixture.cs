/*
 * Gives each installer test its own temporary folder, configuration file and registry entries, and
 * removes them all again in Dispose. Entry writes a /bin/sh script into the folder and returns the
 * matching file element. WriteConfig puts those elements into the process's configuration file.
 * Install then runs an InstallationRunner against that configuration and waits for it to finish.
 * Parallel test runs are off for the whole assembly, so two fixtures never rewrite the one
 * configuration file or the registry at the same time.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using ZalreRia.EyeRace.Bootstrapper.Installation;
using ZalreRia.EyeRace.Bootstrapper.Services;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Writes the installer's configuration where the running program reads it, makes shell-script
/// installers that log their runs, and fakes installed products in the registry.
/// </summary>
public sealed class InstallerFixture : IDisposable
{
    public const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
    public const string NotifierCommand = "/opt/eyerace/notifier";

    /// <summary>
    /// The Guid in "N" format makes the folder name unique, so one fixture's scripts and run log
    /// never mix with another's.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "installer-tests-" + Guid.NewGuid().ToString("N"));
    public readonly RecordingLog Log = new RecordingLog();
    /// <summary>
    /// Holds every key that RegisterInstalled creates, so Dispose deletes exactly those keys and no
    /// real product entries.
    /// </summary>
    private readonly List<string> _registryKeys = new List<string>();

    public InstallerFixture()
    {
        Directory.CreateDirectory(Folder);
    }

    public string RunLog => Path.Combine(Folder, "runs.txt");

    /// <summary>
    /// The run log only appears when a script's first echo appends to it, so an empty array means
    /// that no script ran.
    /// </summary>
    public string[] Runs => File.Exists(RunLog) ? File.ReadAllLines(RunLog) : new string[0];

    /// <summary>
    /// A file entry run by /bin/sh: the script logs its name and argument, then exits with the code.
    /// </summary>
    public string Entry(int id, string name, string attributes = "", int exitCode = 0, string prerequisites = "", string alternateNames = "", int size = 1)
    {
        var script = Path.Combine(Folder, name + ".sh");
        // For example, Entry(1, "Driver", exitCode: 1) writes Driver.sh, which appends "Driver"
        // plus its first argument to runs.txt and then exits with 1.
        File.WriteAllText(script, "echo \"" + name + " $1\" >> \"" + RunLog + "\"\nexit " + exitCode + "\n");
        // The doubled braces leave a literal {0} in the arguments attribute, between XML-escaped
        // quotes. The attributes text goes into the tag unescaped, so it must already be valid
        // attribute XML, such as isEyeRace="true".
        return string.Format("<file identifier=\"{0}\" displayName=\"{1}\" fileName=\"{2}\" executor=\"/bin/sh\" arguments=\"&quot;{{0}}&quot; install\" relativeSize=\"{6}\" {3}>" +
            "<prerequisiteFiles>{4}</prerequisiteFiles><alternateNames>{5}</alternateNames></file>", id, name, script, attributes, prerequisites, alternateNames, size);
    }

    public void WriteConfig(params string[] files)
    {
        // Each call replaces the whole configuration file, so earlier entries are gone and every
        // entry a test needs must be passed in one call.
        File.WriteAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" +
            "<section name=\"files\" type=\"ZalreRia.EyeRace.Bootstrapper.Configuration.FilesSection, ZalreRia.EyeRace.Bootstrapper\" />" +
            "</configSections><appSettings><add key=\"UpdateNotifierCommand\" value=\"" + NotifierCommand + "\" /></appSettings>" +
            "<files name=\"files\"><files>" + string.Concat(files) + "</files></files></configuration>");
        // Without this refresh, ConfigurationManager could keep serving a cached appSettings that
        // has no UpdateNotifierCommand or an old one.
        ConfigurationManager.RefreshSection("appSettings");
    }

    public void RegisterInstalled(string displayName, string version)
    {
        // The key is recorded before it is created, so Dispose still removes it if SetValue
        // throws.
        var key = UninstallPath + @"\InstallerTests" + Guid.NewGuid().ToString("N");
        _registryKeys.Add(key);
        using (var subKey = Registry.LocalMachine.CreateSubKey(key))
        {
            subKey.SetValue("DisplayName", displayName);
            subKey.SetValue("DisplayVersion", version);
        }
    }

    /// <summary>
    /// Runs the installation to its end and returns the failure messages.
    /// </summary>
    public List<string> Install(InstallationRunner runner = null)
    {
        runner = runner ?? new InstallationRunner(Log);
        var failures = new List<string>();
        var completed = new ManualResetEventSlim();
        // Both handlers are attached before Start, so events raised early in the run are not
        // missed.
        runner.InstallationFailed += (sender, message) => failures.Add(message);
        runner.InstallationCompleted += (sender, args) => completed.Set();
        Start(runner);
        // Fails the test after 30 seconds. Failures are returned only once the completed event has
        // fired.
        Assert.True(completed.Wait(TimeSpan.FromSeconds(30)), "the installation did not complete");
        return failures;
    }

    /// <summary>
    /// Starts without a synchronization context, so the events come in order on the runner's thread.
    /// </summary>
    public void Start(InstallationRunner runner)
    {
        SynchronizationContext.SetSynchronizationContext(null);
        runner.StartInstallationProcess();
    }

    public void Dispose()
    {
        File.Delete(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
        foreach (var key in _registryKeys)
        {
            // With false, a key that is already gone is skipped instead of throwing, so cleanup
            // carries on through the rest of the list.
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        Directory.Delete(Folder, true);
    }

    /// <summary>
    /// Keeps each message with its level prefix and drops the exception. The lock is there because
    /// the runner can log from its own thread.
    /// </summary>
    public sealed class RecordingLog : ILogService
    {
        public readonly List<string> Lines = new List<string>();

        public void Info(string message, Exception exception) { lock (Lines) Lines.Add("INFO " + message); }

        public void Error(string message, Exception exception) { lock (Lines) Lines.Add("ERROR " + message); }

        public void Fatal(string message, Exception exception) { lock (Lines) Lines.Add("FATAL " + message); }
    }
}
