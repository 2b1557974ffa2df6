/*
 * Appends one line per entry to a named file in the user's temp folder. Each line holds the local
 * time to milliseconds, the level, the message and, when given, the exception's text.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Services
{
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Appends timestamped entries to a file in the temp folder; safe to call from any thread.
    /// </summary>
    public class FileLogService : ILogService
    {
        /// <summary>
        /// The lock belongs to each instance, so only calls through the same instance are
        /// serialized.
        /// </summary>
        private readonly object _lock = new object();
        private readonly string _path;

        public FileLogService(string fileName)
        {
            _path = Path.Combine(Path.GetTempPath(), fileName);
        }

        public void Info(string message, Exception exception)
        {
            Write("INFO", message, exception);
        }

        public void Error(string message, Exception exception)
        {
            Write("ERROR", message, exception);
        }

        public void Fatal(string message, Exception exception)
        {
            Write("FATAL", message, exception);
        }

        private void Write(string level, string message, Exception exception)
        {
            // The invariant culture keeps the timestamp digits and separators the same on every
            // machine. A space separates the message from the exception only when there is one.
            var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}{3}{4}",
                DateTime.Now, level, message, exception == null ? string.Empty : " ", exception) + Environment.NewLine;
            lock (_lock)
            {
                // The file is opened and closed for each entry and is created when missing.
                File.AppendAllText(_path, line);
            }
        }
    }
}
