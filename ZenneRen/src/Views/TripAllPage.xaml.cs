/*
 * Shows a trip's POIs as a list. Tapping a row opens that POI's detail; the two header controls
 * open a map of the same items or the trip's tour page. Both constructors set the trip and back
 * button, then call Init. Init binds the view model, wires the handlers and starts loading, then
 * fills the header title and HTML from the trip.
 */
using System;
using ZenneRen.Models;
using ZenneRen.Services;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using Lannolio.Network;
using I18NPortable;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public class TripAllPage : GenericListPage
    {
        private TripAllPageViewModel viewModel;
        public Itinerario _trip;

        /// <summary>
        /// Root entry with no back button. Only the id is set here; Init fetches the rest when the
        /// title is empty.
        /// </summary>
        public TripAllPage()
        {
            _trip = new Itinerario();
            _trip.id = 1;
            headerview.WithBackButton = false;
            Init();
        }

        public TripAllPage(Itinerario trip)
        {
            _trip = trip;
            headerview.WithBackButton = true;
            Init();
        }

        protected async void Init()
        {
            this.BindingContext = viewModel = new TripAllPageViewModel(_trip);
            listView.ItemTapped += ListView_ItemTapped;
            listView.RowHeight = 280;
            headerview.Title = "SCOPRI IL TOUR".Translate();
            viewModel.Load();
            TapGestureRecognizer recognizer = new TapGestureRecognizer();
            // Items is read when the tap happens, so the map page gets whatever has loaded by
            // then.
            recognizer.Tapped += async (s, e) => {
                await Navigation.PushAsync(new TripAllMapPage()
                {
                    Items = viewModel.Items
                });
            };
            switch_view_mode.GestureRecognizers.Add(recognizer);

            TapGestureRecognizer recognizer2 = new TapGestureRecognizer();
            recognizer2.Tapped += async (s, e) => {
                await Navigation.PushAsync(new TripPage(_trip));
            };
            tour_view_mode.GestureRecognizers.Add(recognizer2);
            // Runs after the handlers are attached and loading has started, so the page responds
            // while this request is awaited. The title and HTML below use the refetched trip.
            if (_trip.Title == "")
            {
                _trip = await Rest.Get<Itinerario>(String.Format("api/itinerario/{0}/", _trip.id), true, true);
            }
            list_title.Text = _trip.Title;
            list_title.IsVisible = true;
            list_html.Html = _trip.HtmlText;
            list_html_grid.IsVisible = true;
        }

        protected override void OnAppearing()
        {
            // Geofences are refreshed on every appearance, including returns from detail or map
            // pages.
            base.OnAppearing();
            var app = Application.Current as App;
            app.UpdateGeofences();
            // Clears the highlight left by the last tap once the user comes back.
            listView.SelectedItem = null;
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var poi_detail = e.Item as POI;
            await Navigation.PushAsync(new POIDetailPage(poi_detail));
        }
    }
}
