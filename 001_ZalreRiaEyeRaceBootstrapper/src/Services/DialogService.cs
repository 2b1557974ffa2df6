/*
 * Wraps MessageBox.Show: errors get a single OK button, and option questions return true only for
 * Yes. Both calls block the calling thread until the box is closed.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Services
{
    using System.Windows;

    /// <summary>
    /// Dialogs through WPF's MessageBox.
    /// </summary>
    public class DialogService : IDialogService
    {
        public void ShowErrorMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public bool ShowOptionDialog(string title, string message)
        {
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
