namespace ZalreRia.EyeRace.Bootstrapper.Services
{
    using System;

    /// <summary>
    /// Writes log entries; the exception may be null.
    /// </summary>
    public interface ILogService
    {
        void Info(string message, Exception exception);

        void Error(string message, Exception exception);

        void Fatal(string message, Exception exception);
    }
}
