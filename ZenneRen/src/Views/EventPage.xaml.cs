/*
 * Shows events as map pins for cities plus a list, filtered by the city whose pin was last tapped.
 * On first appearance it centers the map, fetches cities, adds one pin per city and loads events.
 * Tapping a pin sets the view model's current id and reloads, and the view model's items-loaded
 * callback updates the filter label. Tapping a list item opens that event's detail page.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;
using ZenneRen.Models;
using ZenneRen.ViewModels;
using I18NPortable;

namespace ZenneRen.Views
{
	public partial class EventPage : ContentPage
	{
		EventViewModel viewModel;

		/// <summary>
		/// Cleared on first appearance, so returning from a detail page doesn't add the pins again.
		/// </summary>
		bool _first_load;

		public EventPage()
		{
			InitializeComponent();

			BindingContext = viewModel = new EventViewModel();

			viewModel.itemsLoaded += ViewModel_ItemsLoaded;

			headerview.Title = "EVENTI".Translate();

			listView.ItemTapped += ListView_ItemTapped;

			NavigationPage.SetHasNavigationBar(this, false);

			_first_load = true;
    }

    protected async override void OnAppearing()
    {
      base.OnAppearing();

      if (_first_load)
      {
        _first_load = false;

        Position mypos = new Position(45.9782364, 9.2801502);
        mappa.MoveToRegion(MapSpan.FromCenterAndRadius(mypos, Distance.FromKilometers(40)));

        var cities = await viewModel.GetCities();

        // Events are not loaded here, and because the flag is already cleared, later appearances
        // don't retry.
        if (cities == null)
        {
          return;
        }

        foreach (var city in cities)
        {
          // Invariant culture parses a value such as "9.28" the same way whatever the device
          // locale.
          var longitude = Double.Parse(city.longitude, CultureInfo.InvariantCulture.NumberFormat);
          var latitude = Double.Parse(city.latitude, CultureInfo.InvariantCulture.NumberFormat);

          CustomPin customPin = new CustomPin()
          {
            Position = new Position(latitude, longitude),
            Label = city.title,
            Tag = city.id.ToString()
          };

          customPin.Clicked += Pin_Clicked;

          mappa.Pins.Add(customPin);
        }
        
        viewModel.Load();
      }
    }

    string selectedCityLabel;

    private void Pin_Clicked(object sender, EventArgs e)
    {
      var pin = (CustomPin)sender;

      viewModel.CurrentId = pin.Tag;
      selectedCityLabel = pin.Label;
      viewModel.Load();
    }

    async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
      var model = e.Item as Event;

      await Navigation.PushAsync(new EventDetailPage(model));
    }

    private void ViewModel_ItemsLoaded(ObservableCollection<Event> items)
    {
      // Until a pin is tapped, the label is left unchanged, including after the initial load.
      if (selectedCityLabel != null)
      {
        // {0} takes the city label and {1} the item count.
        FilterLabel.Text = String.Format("{1} eventi nel comune di {0}".Translate(), selectedCityLabel, items.Count);
      }
    }
  }
}
