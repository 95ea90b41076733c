/*
 * Lists the POIs of a trip under a welcome title and text, both passed through Translate(). The
 * constructor builds the view model from the given trip, which may be null, hides the map and tour
 * toggles, and starts loading. Each appearance refreshes geofences and clears the row selection.
 */
using ZenneRen.Models;
using ZenneRen.Services;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using I18NPortable;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public class TripPage : GenericListPage
    {
        private TripPageViewModel viewModel;
        
        public Itinerario _trip;


        public TripPage(Itinerario trip = null)
        {
            _trip = trip;
            BindingContext = viewModel = new TripPageViewModel(trip);
            listView.ItemTapped += ListView_ItemTapped;
            listView.RowHeight = 280;
            headerview.Title = "TOUR".Translate();
            headerview.WithBackButton = true;
            this.GenericTitleLabel.Text = "Benvenuto!".Translate();
            this.GenericLabel.Text = "Questa schermata si popolerà di dettagli preziosi su quello che vedrai man mano.".Translate();
            // On TripAllPage these controls open the map and this page, so they are hidden here.
            switch_view_mode.IsVisible = false;
            tour_view_mode.IsVisible = false;
            viewModel.Load();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            var app = Application.Current as App;
            app.UpdateGeofences();
            listView.SelectedItem = null;
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var poi_detail = e.Item as POI;
            await Navigation.PushAsync(new POIDetailPage(poi_detail));
        }

    }
}
