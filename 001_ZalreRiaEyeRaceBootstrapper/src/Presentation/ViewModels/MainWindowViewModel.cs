namespace ZalreRia.EyeRace.Bootstrapper.Presentation.ViewModels
{
    /// <summary>
    /// Holds the wizard page the main window shows.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private object _current;

        public object Current
        {
            get
            {
                return _current;
            }

            set
            {
                _current = value;
                OnPropertyChanged();
            }
        }
    }
}
