/*
 * Builds a three-column grid of tappable image-and-title tiles from the items returned by
 * ButtonsViewModel.LoadItems, and opens a tile's link when it is tapped. The constructor creates
 * the view model, sets it as binding context, translates the header title, then starts LoadButtons
 * without awaiting it, so the tiles appear only after loading finishes. Items fill the rows left
 * to right in list order.
 */
using ZenneRen.Models;
using ZenneRen.ViewModels;
using I18NPortable;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZenneRen.Views
{
    public partial class ButtonsPage : ContentPage
    {
        ButtonsViewModel _viewModel;
        public ButtonsPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new ButtonsViewModel();
            headerview.Title = "BOTTONI UTILI".Translate();
            LoadButtons();
        }

        
       
        protected async void LoadButtons()
        {
            // Runs after the constructor has returned, since the constructor does not await this
            // method.
            var activityItems = await _viewModel.LoadItems();
            Grid listagrid = new Grid();
            listagrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            listagrid.RowSpacing = 40;
            int itemIndex = 0;
            // A null result leaves the container empty, and the grid built above is discarded.
            if (activityItems == null)
            {

                return;
            }
            // The row count rounds up, so 7 items give Ceiling(7/3) = 3 rows, with one tile in the
            // last row.
            for (int rows = 0; rows < Math.Ceiling((double)activityItems.Count / 3); rows++)
            {
                for (int columns = 0; columns < 3; columns++)
                {
                    // Ends the last partial row once the items run out.
                    if (itemIndex >= activityItems.Count) break;
                    Buttons button = activityItems[itemIndex];
                    itemIndex = itemIndex + 1;
                    StackLayout buttonStack = new StackLayout();
                    buttonStack.Orientation = StackOrientation.Vertical;
                    buttonStack.VerticalOptions = LayoutOptions.Center;
                    buttonStack.HorizontalOptions = LayoutOptions.Center;
                    TapGestureRecognizer ic_recognizerTap = new TapGestureRecognizer();
                    // The handler captures the loop-local button, so each tile opens its own
                    // item's link.
                    ic_recognizerTap.Tapped += (s, e) => {
                        try
                        {
                            Device.OpenUri(new Uri(button.link));
                        }
                        catch (Exception ex)
                        {
                            // Reached when the link cannot be parsed as a Uri or cannot be opened,
                            // such as a null or malformed link.
                            this.DisplayAlert(null, "LINK NON IMPOSTATO".Translate(), "Ok".Translate());
                        }
                    };
                    buttonStack.GestureRecognizers.Add(ic_recognizerTap);
                    Label title = new Label()
                    {
                        Text = button.Title,
                        TextColor = Color.Black,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    Image image = new Image()
                    {
                        Source = button.image,
                        Aspect = Aspect.AspectFit,
                        HeightRequest = 80,
                        WidthRequest = 80
                    };
                    buttonStack.Children.Add(image);
                    buttonStack.Children.Add(title);
                    listagrid.Children.Add(buttonStack, columns, rows);
                    buttons_container.Children.Add(listagrid);
                }
            }
        }
    }
}
