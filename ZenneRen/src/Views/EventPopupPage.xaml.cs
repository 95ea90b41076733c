/*
 * Shows a dimmed popup that lists the given events and reports how it was dismissed. The close
 * button and a tapped list item both pop the popup first, then call ClosePopup: null from the
 * button, or the tapped event. ClosePopup must be assigned before the user can close the popup.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using ZenneRen.Models;
using ZenneRen.ViewModels;

namespace ZenneRen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventPopupPage : PopupPage
	{
        public EventPopupPageDelegate ClosePopup;
        public EventPopupViewModel _viewModel;

        public EventPopupPage(ObservableCollection<Event> items)
        {
            InitializeComponent();

            // The same view model instance is the binding source and the holder of Items.
            BindingContext = _viewModel = new EventPopupViewModel();
            _viewModel.Items = items;

            Title = "Event popup";
            BackgroundColor = new Color(0, 0, 0, 0.8);

            listView.ItemTapped += ListView_ItemTapped;
        }

        async void BtnCloseOnClicked(object sender, EventArgs eventArgs)
        {
            await PopupNavigation.Instance.PopAsync(true);

            // Null tells the subscriber that no event was chosen.
            ClosePopup(null);
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tapped item that is not an Event becomes null, so it is reported the same way as
            // the close button.
            Event item = e.Item as Event;

            await PopupNavigation.Instance.PopAsync(true);

            ClosePopup(item);
        }

        public delegate void EventPopupPageDelegate(Event item);
    }
}
