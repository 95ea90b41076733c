/*
 * Shows the detail page for one POI. It builds the item's view model and uses it as the binding
 * context, then wires the link and next buttons. It also centres the map on the item's coordinates
 * and adds a pin labelled with its title. The link button opens the item's link in the browser,
 * and the next button pushes a list page for the item's id.
 */
using System;
using ZenneRen.Models;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using Translator = I18NPortable.Extensions;


using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public class POIDetailPage : GenericDetailPage2
    {
        public POIDetailPage(POI item)
        {
            // The view model is stored in the base-class field, and both button handlers cast it
            // back to POIDetailViewModel, so it must keep that type.
            viewModel = new POIDetailViewModel(item);
            BindingContext = viewModel;

            LinkButtonClicked += POIDetailPage_ButtonClicked;
            NextButtonClicked += Borghi_ButtonClicked;

            this.headerview.Title = Translator.Translate("DETTAGLIO LUOGO");
          

            var position = new Position(item.latitude, item.longitude);
            // The 40 km radius around the item sets only the starting zoom.
            this.mappa.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(40)));

            var pin = new CustomPin
            {
                Position = new Position(item.latitude, item.longitude),
                Label = item.Title,
                
            };

            this.mappa.Pins.Add(pin);
            
        }

        void POIDetailPage_ButtonClicked(Button e)
        {
            // The Uri constructor throws if link is null or not an absolute URI.
            Device.OpenUri(new Uri(((POIDetailViewModel)viewModel).item.link));
        }

        async void Borghi_ButtonClicked(Button e)
        {
            await Navigation.PushAsync(new BorghiListPage(((POIDetailViewModel)viewModel).item.id));
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
