/*
 * List page of event news that owns its view model, fixes every row at 350 units tall and asks the
 * view model to load data each time it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZenneRen.Models;
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;

namespace ZenneRen.Views
{
    public class EventNewsPage : GenericListPage
    {
        EventNewsViewModel viewModel;

        public EventNewsPage()
        {
            BindingContext = viewModel = new EventNewsViewModel();
            Title = "HOME";
            listView.ItemTapped += ListView_ItemTapped;
            listView.RowHeight = 350;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Load is called on every appearance, not only the first.
            viewModel.Load();
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
    }
}
