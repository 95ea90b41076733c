/*
 * Shows one event's details: the constructor wires up the detail view model and the link-button
 * handler, and each time the page appears the map is centred on the event's coordinates and shows
 * a single pin for it.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using I18NPortable;
using ZenneRen.Models;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;
using static ZenneRen.Views.BaseViews.GenericDetailPage;

namespace ZenneRen.Views
{
    public class EventDetailPage : GenericDetailPage
    {
        private Event _item;
        public EventDetailPage(Event item)
        {
            var detailViewModel = new EventDetailViewModel(item);
            viewModel = detailViewModel;
            BindingContext = detailViewModel;
            LinkButtonClicked += EventDetailPage_ButtonClicked;
            headerview.Title = "EVENTI".Translate();
            _item = item;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Coordinates are stored as strings and parsed with the invariant culture, so a dot
            // decimal separator works under any device locale; a null or malformed value throws
            // here.
            double longitudine = double.Parse(_item.longitude, CultureInfo.InvariantCulture);
            double latitudine = double.Parse(_item.latitude, CultureInfo.InvariantCulture);

            var position = new Position(latitudine, longitudine);
            // Centres the visible region on the event with a 40 km radius.
            mappa.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(40)));

            var pin1 = new CustomPin
            {
                Position = new Position(latitudine, longitudine),
                Label = _item.Title,
            };

            // OnAppearing runs again whenever the page comes back into view, so clearing first
            // keeps exactly one pin.
            mappa.Pins.Clear();
            mappa.Pins.Add(pin1);
        }

        private void EventDetailPage_ButtonClicked(Xamarin.Forms.Button e)
        {
            Device.OpenUri(new Uri((viewModel as EventDetailViewModel).item.link));
        }
    }
}
