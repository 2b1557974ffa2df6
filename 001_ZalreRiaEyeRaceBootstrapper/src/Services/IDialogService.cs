namespace ZalreRia.EyeRace.Bootstrapper.Services
{
    /// <summary>
    /// Shows messages to the user and asks yes/no questions.
    /// </summary>
    public interface IDialogService
    {
        void ShowErrorMessage(string title, string message);

        /// <summary>
        /// Returns true when the user answers Yes.
        /// </summary>
        bool ShowOptionDialog(string title, string message);
    }
}
