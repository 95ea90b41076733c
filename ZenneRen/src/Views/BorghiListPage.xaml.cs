/*
 * Lists the villages for one related item, using a POI list view model.
 */
using System;
using ZenneRen.Models;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using I18NPortable;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public class BorghiListPage : GenericListPage
    {
        POIListViewModel viewModel;
        public BorghiListPage(int related_item_id)
        {
            BindingContext = viewModel = new POIListViewModel();
            // For related_item_id 5 the path is "api/borghi/5/".
            viewModel.ApiPath = "api/borghi/" + related_item_id.ToString() + "/";

            Title = "SCOPRI I BORGHI".Translate();
            listView.ItemTapped += ListView_ItemTapped;
            listView.RowHeight = 200;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loads again on every appearance, so returning from a detail page refreshes the list.
            viewModel.Load();
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var poi = e.Item as POI;

            // A POI with a link opens that address outside the app; one without a link opens its
            // detail page.
            if (poi.link != null)
            {
                Device.OpenUri(new Uri(poi.link));
            }
            else
                await Navigation.PushAsync(new POIDetailPage(poi));
        }

    }
}
