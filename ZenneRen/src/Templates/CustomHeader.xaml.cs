using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomHeader : ContentView
    {
        private CustomHeaderViewModel _viewModel;

        private bool _WithBackButton = false;
        public bool WithBackButton
        {
            get { return _WithBackButton; }
            set
            {
                _WithBackButton = value;
                _viewModel.WithBackButton = WithBackButton;
                OnPropertyChanged("WithBackButton");
            }
        }

        private bool _HideAllButtons = false;
        public bool HideAllButtons
        {
            get { return _HideAllButtons; }
            set
            {
                _HideAllButtons = value;
                _viewModel.WithBackButton = !_HideAllButtons;
                _viewModel.MenuButtonVisible = !_HideAllButtons;
            }
        }


        #region properties

        public string Title
        {
            get { return _viewModel.Title; }
            set { _viewModel.Title = value; }
        }

        #endregion

        #region constructor

        public CustomHeader()
        {
            InitializeComponent();
            BindingContext = _viewModel = new CustomHeaderViewModel();
        }
        #endregion

        #region Events

        /// <summary>
        /// Clicked event of MenuButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuButtonClicked(object sender, EventArgs e)
        {
            ((MasterDetailPage)Application.Current.MainPage).IsPresented = true;
        }

        /// <summary>
        /// Clicked event of BackButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BackButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (Application.Current.MainPage.GetType() == typeof(MasterDetailPage))
                {
                    await (((MasterDetailPage)Application.Current.MainPage).Detail as NavigationPage).PopAsync();
                }
                else
                {
                    await Navigation.PopAsync();
                }
            }
            catch { }
        }

        #endregion

    }
}
