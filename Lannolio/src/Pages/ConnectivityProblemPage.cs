using Xamarin.Forms;

namespace Lannolio.Pages
{
    /// <summary>
    /// Shown modally when a request cannot reach the server; the button closes it.
    /// </summary>
    public class ConnectivityProblemPage : ContentPage
    {
        public ConnectivityProblemPage()
        {
            var button = new Button { Text = "Riprova" };
            button.Clicked += async (sender, e) => await Navigation.PopModalAsync();
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    new Label { Text = "Impossibile raggiungere il server. Controlla la connessione.", HorizontalTextAlignment = TextAlignment.Center },
                    button
                }
            };
        }
    }
}
