/*
 * Root master-detail page. It swaps the detail view when a menu entry is picked and shows an alert
 * whenever a POI discovery message arrives.
 */
using Lannolio.Data;
using I18NPortable;
using ZenneRen.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            InitializeComponent();
            menuPage.listView.ItemSelected += OnItemSelected;


            // The geofence delegate sends this message on the main thread, so the alert can be
            // shown straight away.
            MessagingCenter.Subscribe<Message>(this, App.POI_NOTIFICATION_RECEIVED, (message) =>
            {
                NewPOIReceived();
            });
        }

        protected override void OnAppearing()
        {
            //if PushNotification tapped
            (Application.Current as App).GetPopupEvent();
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MenuPageItem;
            if (item != null)
            {
                if (item.TargetType != null)
                {
                    // The target page is built by reflection, so it needs a public parameterless
                    // constructor; it is wrapped in a navigation page and the menu is closed.
                    Detail =  new NavigationPage((Page)System.Activator.CreateInstance(item.TargetType));
                    IsPresented = false;
                }
                // Clearing the selection lets the same entry be picked again. It raises
                // ItemSelected once more with a null item, which the null check ignores.
                menuPage.listView.SelectedItem = null;
            }
        }

        async void NewPOIReceived()
        {
            await this.DisplayAlert(null, "Complimenti! Hai appena scoperto un nuovo punto di interesse.".Translate(), "Ok".Translate());
        }

    }
}
