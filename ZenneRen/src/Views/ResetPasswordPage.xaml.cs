/*
 * Sends the text typed in the email field to the view model's reset request, shows the returned
 * message in an alert, then leaves the page.
 */
using System;
using ZenneRen.ViewModels;
using I18NPortable;
using RestSharp.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        ResetPasswordViewModel viewModel;

        public ResetPasswordPage()
        {
            InitializeComponent();
            // The field keeps the view model the page binds to, so the click handler calls that
            // same instance.
            BindingContext = viewModel = new ResetPasswordViewModel();
            NavigationPage.SetHasNavigationBar(this, false);

        }

        async void Handle_Clicked(object sender, EventArgs e)
        {

            var result = await viewModel.ResetPassword(email.Text);
            await DisplayAlert(null, result, "Ok".Translate());


            // The page closes only after the alert is dismissed, whatever message came back.
            await Navigation.PopAsync();
        }
    }
}
