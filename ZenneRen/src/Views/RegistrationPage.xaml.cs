/*
 * Registration screen that refuses to continue until the privacy switch is on, passes the entered
 * username, both passwords and email to the view model, and swaps in the main page once
 * registration succeeds.
 */
namespace ZenneRen.Views
{
	using System;
	using Xamarin.Forms;
    using I18NPortable;
    using ZenneRen.Templates;
    using ZenneRen.ViewModels;
	
	
	public partial class RegistrationPage : ContentPage
	{
		private RegistrationViewModel _viewModel;
		
		public RegistrationPage()
		{
			this.InitializeComponent();
			// The same view model instance backs the XAML bindings and the Register call below.
			this.BindingContext = _viewModel = new RegistrationViewModel();
			NavigationPage.SetHasNavigationBar(this, false);
		}

		async void Handle_Clicked(object sender, EventArgs e)
		{
			if(!privacySwitch.IsToggled)
			{
				await this.DisplayAlert(null, string.Format("È necessario accettare la privacy per proseguire".Translate()), "Ok".Translate());
				return;
			}
			// When Register returns false, this handler shows no alert and the page stays open.
			if (await _viewModel.Register(username.Text, password.Text, password_repeat.Text, email.Text))
			{
				await this.DisplayAlert(null, string.Format("Registrato e loggato con successo".Translate()), "Ok".Translate());
				// Replacing MainPage discards this page's navigation stack, so the user cannot go
				// back to registration.
				Application.Current.MainPage = new MainPage();
			}
		}

		async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
		{
            // The privacy page is pushed, not swapped in, so going back returns here.
            await Navigation.PushAsync(new PrivacyPage(true));
		}
	}
}
