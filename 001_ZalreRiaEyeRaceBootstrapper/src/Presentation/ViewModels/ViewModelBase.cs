/*
 * Supplies PropertyChanged. OnPropertyChanged fills in the calling member's name, so a setter can
 * call it with no argument, while other code passes nameof.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Presentation.ViewModels
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Change notification for the view models' bound properties.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
