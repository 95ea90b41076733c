/*
 * Binds a new BasicDetailViewModel, runs the overridable Load hook whenever the page appears,
 * shifts the image up at half the scroll speed, and opens the item's link on click.
 */
using System;
using ZenneRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Lannolio.Views;

namespace ZenneRen.Views.BaseViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasicDetailPage : ContentPage
    {
        public BasicDetailViewModel viewModel;

        public BasicDetailPage()
        {
            InitializeComponent();
            // The field and BindingContext share one instance, so handlers read the bound data.
            BindingContext = viewModel = new BasicDetailViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first.
            Load();
        }

        public virtual void Load() { }

        async void Handle_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            // Example: ScrollY 200 moves immagine to y -100 over 1 ms.
            await immagine.TranslateTo(0, -(e.ScrollY / 2), 1);
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // If item or link is null or not a valid absolute URI, the catch absorbs the
                // exception and the click does nothing.
                Device.OpenUri(new Uri(viewModel.item.link));
        }
            catch (Exception)
            {

            }
        }
    }
}
