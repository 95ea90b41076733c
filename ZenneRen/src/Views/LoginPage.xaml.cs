/*
 * Code-behind for the login screen: it sets the translation locale from the device language, binds
 * a LoginViewModel and routes button clicks to login, registration or password reset.
 */
using System;
using ZenneRen.ViewModels;
using ZenneRen.Views;
using I18NPortable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : ContentPage
	{
		LoginViewModel _viewModel;

		public LoginPage()
		{
			// Set before InitializeComponent so any translation used while building the page
			// follows the device language.
			I18N.Current.Locale = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

			InitializeComponent();

			BindingContext = _viewModel = new LoginViewModel();
			NavigationPage.SetHasNavigationBar(this, false);
			(Application.Current as App).InitCrossSettings();
		}

		async void Handle_Clicked(object sender, System.EventArgs e)
		{
			// On success the app's root page is replaced, so back navigation cannot return to
			// login.
			if (await _viewModel.Login(username.Text, password.Text))
				Application.Current.MainPage = new MainPage();
			else
				await DisplayAlert(null, "Errore, ricontrolla le credenziali".Translate(), "Ok".Translate());
		}

		void Handle_Clicked_1(object sender, System.EventArgs e)
		{
			// PushAsync needs this page to be hosted in a NavigationPage.
			Navigation.PushAsync(new RegistrationPage());
		}

		void Handle_Clicked_2(object sender, System.EventArgs e)
		{
			Navigation.PushAsync(new ResetPasswordPage());
		}
	}
}
