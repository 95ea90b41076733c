/*
 * Shows a map with one pin per POI in Items and opens that POI's detail page when a pin is tapped.
 * Each time the page appears, it recenters the map, detaches the old pins' handlers, clears them
 * and rebuilds them from Items, so Items must be set before then.
 */
using ZenneRen.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;
using I18NPortable;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public partial class TripAllMapPage : ContentPage
    {
        /// <summary>
        /// The pin carries its POI so the click handler can get it back from the sender.
        /// </summary>
        public class TripCustomPin : Pin
        {
            public POI poi { get; set; }
        }
        public ObservableCollection<POI> Items { get; set; }

        public TripAllMapPage()
        {
            InitializeComponent();

            BindingContext = this;

            headerview.Title = "MAPPA DEL TOUR".Translate();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


            // The map centre and 20 km radius are fixed and do not depend on Items.
            var position = new Position(45.9782364, 9.2801502);
            mappa.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(20.0)));

            // Detaching before Clear keeps removed pins from holding the page's handler.
            foreach (var oldPin in mappa.Pins.OfType<TripCustomPin>())
            {
                oldPin.Clicked -= Pin_Clicked;
            }
            mappa.Pins.Clear();

            foreach (var pt in Items)
            {
                var pin = new TripCustomPin()
                {
                    Position = new Position(pt.latitude, pt.longitude),
                    Label = pt.Title,
                    poi = pt
                };

                pin.Clicked += Pin_Clicked;

                mappa.Pins.Add(pin);
            }


        }

        private async void Pin_Clicked(object sender, EventArgs e)
        {
            // The cast holds because this handler is only attached to TripCustomPin instances.
            var pin = (TripCustomPin)sender;
            await Navigation.PushAsync(new POIDetailPage(pin.poi));

        }



    }
}
