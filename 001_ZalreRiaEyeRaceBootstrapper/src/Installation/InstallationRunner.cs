/*
 * Installs the entries of the "files" section one by one, in list order, on a background thread.
 * An entry is skipped when one of its prerequisites was not installed earlier in the same run. It
 * counts as installed without running anything when the uninstall registry already lists a
 * same-or-newer version, or an older one that is to be kept. Otherwise the runner optionally runs
 * the uninstall first, then the install, and any nonzero exit code fails the entry. Before each
 * entry it sets Progress and CurrentFile, and the events go through Raise to the context captured
 * at start.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Installation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Bootstrapper.Configuration;
    using Bootstrapper.Services;
    using Microsoft.Win32;

    /// <summary>
    /// Installs the files of the "files" section in order on a background thread, skipping those
    /// whose prerequisites are missing or that are installed already, and reporting progress
    /// weighted by their relative sizes.
    /// </summary>
    public class InstallationRunner : IInstallationRunner
    {
        /// <summary>
        /// The runner enumerates the subkeys of this key under HKLM, comparing their DisplayName
        /// and reading their DisplayVersion.
        /// </summary>
        private const string RegistryUninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        private readonly ILogService _logService;
        /// <summary>
        /// This is captured on the calling thread by StartInstallationProcess. When it is null,
        /// Raise invokes the events directly on the worker thread.
        /// </summary>
        private SynchronizationContext _context;
        /// <summary>
        /// Volatile so that the worker loop sees a cancel set from another thread on its next
        /// check.
        /// </summary>
        private volatile bool _cancelled;

        public InstallationRunner(ILogService logService)
        {
            _logService = logService;
        }

        public event EventHandler ProgressChanged;

        public event EventHandler<string> InstallationFailed;

        public event EventHandler InstallationCompleted;

        public double Progress { get; private set; }

        public string CurrentFile { get; private set; }

        public bool IsEyeRaceInstalled { get; private set; }

        public void StartInstallationProcess()
        {
            // Cleared so that a start after an earlier cancel runs through.
            _cancelled = false;
            // This has to be read here, because a freshly started thread has no
            // SynchronizationContext of its own.
            _context = SynchronizationContext.Current;
            // A background thread does not keep the process alive once the window closes.
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void CancelInstallationProcess()
        {
            // The flag is checked only at the top of each iteration, so an entry already running
            // finishes first. After a cancel, neither the final 100 percent nor
            // InstallationCompleted is raised.
            _cancelled = true;
        }

        private void Run()
        {
            var files = FileConfigurationHelper.GetCollectionInFilesSection("files").Cast<FileElement>().ToList();
            double totalSize = files.Sum(file => file.RelativeSize);
            double doneSize = 0;
            // Holds the identifiers counted as installed in this run, including entries found
            // already present. A prerequisite must therefore come earlier in the list to be
            // satisfied.
            var installed = new HashSet<int>();

            foreach (var file in files)
            {
                if (_cancelled)
                {
                    _logService.Info("Installation cancelled", null);
                    return;
                }

                CurrentFile = file.DisplayName;
                // Progress counts only entries finished before this one. For example, with sizes
                // 2, 3 and 5 the total is 10, and before the third entry the done size is 5,
                // giving 50. A zero total gives 0 instead of dividing by zero.
                Progress = totalSize > 0 ? doneSize * 100 / totalSize : 0;
                Raise(() => ProgressChanged?.Invoke(this, EventArgs.Empty));

                try
                {
                    // When Install returns false, the identifier stays out of installed, so
                    // entries depending on this one are skipped as well.
                    if (Install(file, installed))
                    {
                        installed.Add(file.Identifier);
                        // Or-assignment keeps the flag true once any entry marked isEyeRace
                        // succeeds.
                        IsEyeRaceInstalled |= file.IsEyeRace;
                    }
                }
                catch (Exception ex)
                {
                    // An exception fails only this entry; the loop goes on with the next one and
                    // this identifier is not recorded.
                    _logService.Error("Failed to install " + file.DisplayName, ex);
                    Raise(() => InstallationFailed?.Invoke(this, ex.Message));
                }

                // Added whether the entry was installed, skipped or failed, so every entry's
                // weight moves the progress along.
                doneSize += file.RelativeSize;
            }

            // The loop never reports 100, so it is set here. Its event is posted before
            // InstallationCompleted.
            Progress = 100;
            Raise(() => ProgressChanged?.Invoke(this, EventArgs.Empty));
            Raise(() => InstallationCompleted?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Returns true when the file is installed afterwards, by this run or before it.
        /// </summary>
        private bool Install(FileElement file, ICollection<int> installed)
        {
            // Every prerequisite's Identifier must already be in installed.
            if (!file.PrerequisiteFiles.GetEnumerator().All<PrerequisiteFileElement>(prerequisite => installed.Contains(prerequisite.Identifier)))
            {
                _logService.Info("Skipping " + file.DisplayName + ": a prerequisite is not installed", null);
                return false;
            }

            var installedVersion = FindInstalledVersion(file);
            if (installedVersion != null)
            {
                // Returning true records the entry as installed, so entries that list it as a
                // prerequisite still run.
                if (IsSameOrNewer(installedVersion, file.Version))
                {
                    _logService.Info("Skipping " + file.DisplayName + ": version " + installedVersion + " is installed", null);
                    return true;
                }

                // An older version without ReplacePreviousVersions is left in place but still
                // counts as installed.
                if (!file.ReplacePreviousVersions)
                {
                    _logService.Info("Skipping " + file.DisplayName + ": keeping the installed version " + installedVersion, null);
                    return true;
                }
            }

            // GetProcessesByName matches the process name without its extension. If any matching
            // process is running, the entry fails without anything being run.
            if (!string.IsNullOrEmpty(file.RequireProcessClosed) && Process.GetProcessesByName(file.RequireProcessClosed).Length > 0)
            {
                Fail(string.Format("Please close {0} to install {1}.", file.RequireProcessClosed, file.DisplayName));
                return false;
            }

            // The uninstall runs only when an installed version was found. A nonzero uninstall
            // exit code skips the install and is the code that gets reported.
            var exitCode = file.UninstallBeforeInstall && installedVersion != null ? Execute(file, file.UninstallArguments) : 0;
            if (exitCode == 0)
            {
                exitCode = Execute(file, file.Arguments);
            }

            if (exitCode != 0)
            {
                Fail(string.Format("The installation of {0} failed with exit code {1}.", file.DisplayName, exitCode));
                return false;
            }

            _logService.Info("Installed " + file.DisplayName, null);
            return true;
        }

        /// <summary>
        /// Runs the executor, or the file itself without one; {0} in the arguments is the file's
        /// full path beside the installer.
        /// </summary>
        private int Execute(FileElement file, string arguments)
        {
            // The file is resolved against the installer's base directory, not the current
            // directory.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file.FileName);
            // With no executor, the file itself is started and {0} still expands to its path. For
            // example, arguments "/i \"{0}\"" with an executor become that executor followed by
            // the quoted full path. Null arguments become an empty string.
            var startInfo = new ProcessStartInfo(string.IsNullOrEmpty(file.Executor) ? path : file.Executor, string.Format(arguments ?? string.Empty, path))
            {
                UseShellExecute = false
            };
            _logService.Info("Running " + startInfo.FileName + " " + startInfo.Arguments, null);
            using (var process = Process.Start(startInfo))
            {
                // This blocks the worker until the process exits; a cancel cannot interrupt it.
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// The DisplayVersion of the uninstall entry named like the file or one of its alternate
        /// names, or null when none is installed.
        /// </summary>
        private static string FindInstalledVersion(FileElement file)
        {
            var names = new List<string> { file.DisplayName };
            names.AddRange(file.AlternateNames.Cast<AlternativeNameElement>().Select(alternative => alternative.DisplayName));
            using (var uninstallKey = Registry.LocalMachine.OpenSubKey(RegistryUninstallPath))
            {
                // A missing uninstall key is treated as nothing installed.
                if (uninstallKey == null)
                {
                    return null;
                }

                foreach (var subKeyName in uninstallKey.GetSubKeyNames())
                {
                    using (var subKey = uninstallKey.OpenSubKey(subKeyName))
                    {
                        // Names are compared case-insensitively with the invariant culture. The
                        // first matching subkey in enumeration order wins.
                        if (subKey != null && names.Contains(subKey.GetValue("DisplayName") as string, StringComparer.InvariantCultureIgnoreCase))
                        {
                            // An entry without a DisplayVersion returns an empty string rather
                            // than null, so it still counts as installed. IsSameOrNewer then falls
                            // back to string equality.
                            return subKey.GetValue("DisplayVersion") as string ?? string.Empty;
                        }
                    }
                }
            }

            return null;
        }

        private static bool IsSameOrNewer(string installedVersion, string version)
        {
            Version installed, wanted;
            // Both strings must parse for a numeric comparison. For example, installed "1.10.0"
            // against "1.9.2" is newer, which a plain string comparison would not show.
            if (Version.TryParse(installedVersion, out installed) && Version.TryParse(version, out wanted))
            {
                return installed >= wanted;
            }

            // Otherwise only exact, case-sensitive equality counts as the same, so a string that
            // does not parse never counts as newer.
            return string.Equals(installedVersion, version);
        }

        private void Fail(string message)
        {
            // Failing only logs and reports the message; the caller returns false and the loop
            // continues.
            _logService.Error(message, null);
            Raise(() => InstallationFailed?.Invoke(this, message));
        }

        /// <summary>
        /// Runs the event on the starting thread's context when there is one, else right here.
        /// </summary>
        private void Raise(Action raise)
        {
            if (_context == null)
            {
                raise();
            }
            else
            {
                // Post does not wait for the handlers, so the worker goes on while they run later
                // on the context's thread.
                _context.Post(state => raise(), null);
            }
        }
    }
}
