/*
 * Builds the home screen's menu in code. It sets the translated header title, then lays out six
 * icon-and-label tiles in a grid of three rows and two columns, and appends that grid to
 * other_content. Tapping a tile replaces the app's master-detail Detail with a new NavigationPage
 * around a fresh page of the tile's TargetType.
 */
using ZenneRen.Templates;
using I18NPortable;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {

        public HomePage()
        {
            // This must run first: headerview, benvenuto_label and other_content are assigned only
            // here, so using them earlier would throw.
            InitializeComponent();
            headerview.Title = "HOME".Translate();
            // This text skips Translate, so it stays the same in every language.
            benvenuto_label.Text = "Lake Garvolia Light";
            // Each item's row and col set its grid cell. The six items fill rows 0 to 2, with two
            // columns in each row.
            ObservableCollection<CustomButton> buttons = new ObservableCollection<CustomButton>();
            buttons.Add(new CustomButton() { Title = "TOUR SUL LAGO".Translate(), IconSource = "IconBoatTourAllBlue.png", TargetType = typeof(TripAllPage), row = 0, col =0 });
            buttons.Add(new CustomButton() { Title = "ITINERARI".Translate(), IconSource = "IconTourAllBlue.png", TargetType = typeof(ItinerariPage), row = 0, col = 1 });
            buttons.Add(new CustomButton() { Title = "EVENTI".Translate(), IconSource = "Iconseventi_b.png", TargetType = typeof(EventPage), row = 1, col = 0 });
            buttons.Add(new CustomButton() { Title = "MANGIARE E DORMIRE".Translate(), IconSource = "IconMangiareDormire.png", TargetType = typeof(ScopriDormireMangiarePage), row = 1, col = 1 });
            buttons.Add(new CustomButton() { Title = "SHOPPING".Translate(), IconSource = "IconsShopping_b.png", TargetType = typeof(ScopriShoppingPage), row = 2, col =0});
            buttons.Add(new CustomButton() { Title = "PRENOTA LA CROCIERA".Translate(), IconSource = "bottoninavigazione_b.png", TargetType = typeof(ScopriBattelloPage), row = 2, col =1 });
            Grid grid = new Grid() { RowSpacing=20 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            foreach (var item in buttons)
            {
                StackLayout layout = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                // Each iteration captures its own item, so every tile opens its own page.
                // CreateInstance needs a public parameterless constructor, and MainPage must be a
                // MasterDetailPage.
                gestureRecognizer.Tapped += (s, e) => { (Application.Current.MainPage as MasterDetailPage).Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType)); };
                layout.GestureRecognizers.Add(gestureRecognizer);
                Image _image = new Image { Source = item.IconSource, Aspect = Aspect.AspectFit, HeightRequest = 120, WidthRequest = 120 };
                Label label = new Label() { Text = item.Title, TextColor = Color.Black, Margin = new Thickness(20, 0, 20, 0), FontSize = 16, HorizontalTextAlignment = TextAlignment.Center };
                layout.Children.Add(_image);
                layout.Children.Add(label);

                // This overload takes the column before the row, so col comes first.
                grid.Children.Add(layout, item.col, item.row); // put it in the grid
            }
            other_content.Children.Add(grid);
        }
    }


}
