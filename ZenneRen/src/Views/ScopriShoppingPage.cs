/*
 * Lists shopping places from api/shopping/ through a bound POIListViewModel that is reloaded on
 * each appearance; tapping a row opens its link, or shows an alert if no usable link exists.
 */
using System;
using ZenneRen.Models;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using I18NPortable;
using Xamarin.Forms;


namespace ZenneRen.Views
{
    public class ScopriShoppingPage : GenericListPage2
    {

        public POIListViewModel viewModel;

        public ScopriShoppingPage() : base()
        {

            BindingContext = viewModel = new POIListViewModel();


            viewModel.ApiPath = "api/shopping/";
           
            headerview.Title = "SHOPPING".Translate();

            listView.ItemTapped += ListView_ItemTapped;
            // Every row gets the same fixed height of 200 units rather than being sized by its
            // content.
            listView.RowHeight = 200;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            viewModel.Load();

        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            POI item = e.Item as POI;
            if(item.link != null)
            {
                // Text such as a bare word with no scheme cannot be parsed by new Uri, so it falls
                // into the catch and shows the alert.
                try
                {
                    Device.OpenUri(new Uri(item.link));
                }
                catch (Exception)
                {
                    this.DisplayAlert(null, "LINK NON IMPOSTATO".Translate(), "Ok".Translate());
                }
            
            } else
            {
                this.DisplayAlert(null, "LINK NON IMPOSTATO".Translate(), "Ok".Translate());
            }
        }
    }
}
