/*
 * Holds what a custom page header binds to: a title and two button-visibility flags. Setting
 * WithBackButton sets both flags at once, so the header shows either a back button or a menu
 * button. The two flags can still be set one at a time through their own setters.
 */
using Lannolio.ViewModels;

namespace ZenneRen.Templates
{
    class CustomHeaderViewModel : NotifyPropertyChanged
    {
        private bool _WithBackButton, _MenuButtonVisible, _BackButtonVisible;
        private string _title;

        public bool WithBackButton
        {
            get
            {
                return _WithBackButton;
            }

            set
            {
                _WithBackButton = value;

                // Example: true gives BackButtonVisible true and MenuButtonVisible false, and
                // false gives the reverse. Those setters already notify, so the two calls after
                // this raise each event a second time.
                MenuButtonVisible = !_WithBackButton;
                BackButtonVisible = _WithBackButton;

                OnPropertyChanged("MenuButtonVisible");
                OnPropertyChanged("BackButtonVisible");
                OnPropertyChanged("WithBackButton");
            }
        }

        public bool MenuButtonVisible
        {
            get
            {
                return _MenuButtonVisible;
            }

            set
            {
                _MenuButtonVisible = value;
                OnPropertyChanged("MenuButtonVisible");
            }
        }

        public bool BackButtonVisible
        {
            get
            {
                return _BackButtonVisible;
            }

            set
            {
                _BackButtonVisible = value;
                OnPropertyChanged("BackButtonVisible");
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
    }
}
