namespace ZalreRia.EyeRace.Bootstrapper.Installation
{
    using System;

    /// <summary>
    /// Runs the installation of the configured files; the events come on the thread that started it
    /// when that thread has a synchronization context.
    /// </summary>
    public interface IInstallationRunner
    {
        /// <summary>
        /// Raised before each file with Progress and CurrentFile set, and at the end.
        /// </summary>
        event EventHandler ProgressChanged;

        /// <summary>
        /// Raised with a message for each file that could not be installed.
        /// </summary>
        event EventHandler<string> InstallationFailed;

        /// <summary>
        /// Raised once every file has been handled; not raised after a cancel.
        /// </summary>
        event EventHandler InstallationCompleted;

        /// <summary>
        /// Percentage of the files' relative sizes handled so far.
        /// </summary>
        double Progress { get; }

        /// <summary>
        /// Display name of the file being installed.
        /// </summary>
        string CurrentFile { get; }

        /// <summary>
        /// Whether the file marked isEyeRace was installed, in this run or before.
        /// </summary>
        bool IsEyeRaceInstalled { get; }

        void StartInstallationProcess();

        void CancelInstallationProcess();
    }
}
