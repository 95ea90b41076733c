using I18NPortable;

namespace Lannolio.ViewModels
{
    public class BaseViewModel : NotifyPropertyChanged
    {
        string title;
        bool isBusy;

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        /// <summary>
        /// The translation of key, for XAML bindings such as {Binding [key]}.
        /// </summary>
        public string this[string key] => key.Translate();
    }
}
