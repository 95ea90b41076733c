/*
 * Lists Itinerario items in the shared list-page layout, loading them through an
 * ItinerariViewModel when the page is built; tapping a row pushes a TripAllPage for that item.
 */
using System;

using Xamarin.Forms;
using I18NPortable;
using ZenneRen.Models;
using ZenneRen.Views.BaseViews;
using ZenneRen.ViewModels;

namespace ZenneRen.Views
{
    public class ItinerariPage : GenericListPage
    {
        private ItinerariViewModel viewModel;


        public ItinerariPage()
        {
            // The same instance is the binding source and the one loaded below.
            this.BindingContext = viewModel = new ItinerariViewModel();


            listView.ItemTapped += ListView_ItemTapped;

            listView.RowHeight = 280;


            headerview.Title = "ITINERARI".Translate();


            this.switch_view_mode.IsVisible = false;

            this.tour_view_mode.IsVisible = false;

            viewModel.Load();
        }




        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the highlight left by the previous tap when the user returns.
            listView.SelectedItem = null;
        }


        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A non-Itinerario item yields null, which is still passed on.
            var itinerario = e.Item as Itinerario;

            await Navigation.PushAsync(new TripAllPage(itinerario));
        }
    }
}
