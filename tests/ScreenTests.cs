using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZenneRen;
using ZenneRen.Models;
using ZenneRen.Views;

namespace Tests
{
    public class ScreenTests
    {
        static T Named<T>(Element page, string name) where T : Element => page.FindByName<T>(name);

        static void TapParent(Element element) => Ui.Tap((View)element.Parent);

        static ListView List(Page page) => Phone.Find<ListView>(page);

        static List<string> Titles(ListView list) => list.ItemsSource.Cast<object>().Select(i => (string)i.GetType().GetProperty("Title").GetValue(i)).ToList();

        [Fact]
        public void Popup_shows_todays_events_opens_the_tapped_one_and_comes_back_on_resume()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                await Ui.Until(() => PopupNavigation.Instance.PopupStack.Count == 1);
                var popup = (EventPopupPage)PopupNavigation.Instance.PopupStack[0];
                Assert.Contains("TODAY'S EVENTS", Screen.Text);
                Assert.Equal(new[] { "Event today" }, Titles(List(popup)));
                Phone.TapRow(List(popup), e => true);
                await Ui.Until(() => Phone.Current is EventDetailPage);
                Assert.Empty(PopupNavigation.Instance.PopupStack);

                await Phone.Launch();
                await Ui.Until(() => PopupNavigation.Instance.PopupStack.Count == 1);
                TapParent(Named<Image>(PopupNavigation.Instance.PopupStack[0], "imgButton"));
                await Ui.Until(() => PopupNavigation.Instance.PopupStack.Count == 0);
                Assert.IsType<HomePage>(Phone.Current);
                Application.Current.SendResume();
                await Ui.Until(() => PopupNavigation.Instance.PopupStack.Count == 1);

                var data = Phone.Data();
                data["events"].AsArray().RemoveAt(0);
                await Phone.Launch(data: data);
                await Task.Delay(300);
                await Ui.Until(() => true);
                Assert.Empty(PopupNavigation.Instance.PopupStack);
            });
        }

        [Fact]
        public void Events_show_city_pins_upcoming_events_and_their_detail()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                var page = Phone.Open("EVENTS");
                var map = Phone.Find<Map>(page);
                await Ui.Until(() => map.Pins.Count == 2 && List(page).ItemsSource.Cast<object>().Count() == 3);
                Assert.Equal(new[] { "Event today", "Early event", "Late event" }, Titles(List(page)));

                map.Pins.Single(p => p.Label == "Beta").SendMarkerClick();
                await Ui.Until(() => Titles(List(page)).Count == 2);
                Assert.Equal(new[] { "Early event", "Late event" }, Titles(List(page)));
                Assert.Equal("2 events in the town of Beta", Named<Label>(page, "FilterLabel").Text);

                map.Pins.Single(p => p.Label == "Alfa").SendMarkerClick();
                await Ui.Until(() => Titles(List(page)).Count == 0);
                Assert.Equal("0 events in the town of Alfa", Named<Label>(page, "FilterLabel").Text);

                map.Pins.Single(p => p.Label == "Beta").SendMarkerClick();
                await Ui.Until(() => Titles(List(page)).Count == 2);
                Phone.TapRow(List(page), e => ((Event)e).Title == "Early event");
                await Ui.Until(() => Phone.Current is EventDetailPage);
                var detail = Phone.Current;
                var pin = Phone.Find<Map>(detail).Pins.Single();
                Assert.Equal(("Early event", 46.00, 9.26), (pin.Label, pin.Position.Latitude, pin.Position.Longitude));
                Assert.Contains("Mar 2098", Screen.Text);
                await detail.Navigation.PushAsync(new ContentPage());
                await Ui.Until(() => !Screen.Pages.Contains(detail));
                await detail.Navigation.PopAsync();
                await Ui.Until(() => Screen.Pages.Contains(detail));
                Assert.Single(Phone.Find<Map>(detail).Pins);
                TapParent(Named<Image>(detail, "linkButton"));
                Assert.Equal("https://example.org/e3", Screen.OpenedUris.Last().OriginalString);

                await detail.Navigation.PopAsync();
                Phone.TapRow(List(page), e => ((Event)e).Title == "Late event");
                await Ui.Until(() => Phone.Current is EventDetailPage);
                Assert.False(((View)Named<Image>(Phone.Current, "linkButton").Parent).IsVisible);

                var data = Phone.Data();
                data["events"][2]["translations"].AsObject().Remove("it");
                await Phone.Launch("it", data);
                page = Phone.Open("EVENTI");
                await Ui.Until(() => List(page).ItemsSource.Cast<object>().Count() == 3);
                Phone.TapRow(List(page), e => ((Event)e).id == 3);
                await Ui.Until(() => Phone.Current is EventDetailPage);
            });
        }

        [Fact]
        public void Tour_itineraries_and_news_list_their_content()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                Phone.Main.Detail = new NavigationPage(new EventNewsPage());
                await Ui.Until(() => List(Phone.Current).ItemsSource.Cast<object>().Count() == 4);

                var tour = (TripAllPage)Phone.Open("START THE TOUR");
                await Ui.Until(() => tour.list_title.Text == "Lake tour" && Titles(List(tour)).Count == 2);
                Assert.Equal(new[] { "Lighthouse", "Villa" }, Titles(List(tour)));
                Assert.Contains("The tour", Screen.Text);

                Phone.TapRow(List(tour), p => ((POI)p).Title == "Villa");
                await Ui.Until(() => Phone.Current is POIDetailPage);
                await Phone.Current.Navigation.PopAsync();

                Ui.Tap(tour.switch_view_mode);
                await Ui.Until(() => Phone.Current is TripAllMapPage);
                var pins = Phone.Find<Map>(Phone.Current).Pins;
                Assert.Equal(new[] { "Lighthouse", "Villa" }, pins.Select(p => p.Label));
                pins[0].SendMarkerClick();
                await Ui.Until(() => Phone.Current is POIDetailPage);
                await Phone.Current.Navigation.PopToRootAsync();

                ((AppDatabase)Lannolio.Data.Database.Current).GetConnection().Query<POI_discovered>("DELETE FROM POI_discovered");
                Ui.Tap(tour.tour_view_mode);
                await Ui.Until(() => Phone.Current is TripPage && Screen.Text.Contains("Welcome!"));
                Assert.Contains("This screen will fill with valuable details", Screen.Text);

                var itineraries = Phone.Open("ITINERARIES");
                await Ui.Until(() => Titles(List(itineraries)).Count == 2);
                Assert.Equal(new[] { "Villa tour", "Lake tour" }, Titles(List(itineraries)));
                Phone.TapRow(List(itineraries), i => ((Itinerario)i).Title == "Villa tour");
                await Ui.Until(() => Phone.Current is TripAllPage && Titles(List(Phone.Current)).Count == 1);
                Assert.Equal("Villa tour", ((TripAllPage)Phone.Current).list_title.Text);
                Ui.Tap(((TripAllPage)Phone.Current).headerview.FindByName<StackLayout>("BackButton"));
                await Ui.Until(() => Phone.Current == itineraries);
            });
        }

        [Fact]
        public void Poi_detail_opens_its_link_and_its_villages()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                var tour = Phone.Open("START THE TOUR");
                await Ui.Until(() => Titles(List(tour)).Count == 2);
                Phone.TapRow(List(tour), p => ((POI)p).Title == "Lighthouse");
                await Ui.Until(() => Phone.Current is POIDetailPage);
                var detail = Phone.Current;
                var pin = Phone.Find<Map>(detail).Pins.Single();
                Assert.Equal(("Lighthouse", 45.979, 9.28), (pin.Label, pin.Position.Latitude, pin.Position.Longitude));
                TapParent(Named<Image>(detail, "linkButton"));
                Assert.Equal("https://example.org/p1", Screen.OpenedUris.Last().OriginalString);

                Ui.Click(Named<Button>(detail, "nextButton"));
                await Ui.Until(() => Phone.Current is BorghiListPage && Titles(List(Phone.Current)).Count == 2);
                var villages = Phone.Current;
                Phone.TapRow(List(villages), p => ((POI)p).Title == "Upper village");
                Assert.Equal("https://example.org/b5", Screen.OpenedUris.Last().OriginalString);
                Phone.TapRow(List(villages), p => ((POI)p).Title == "Lower village");
                await Ui.Until(() => Phone.Current is POIDetailPage);
                Assert.False(Named<Button>(Phone.Current, "nextButton").IsVisible);
                Assert.True(Named<Button>(detail, "nextButton").IsVisible);
            });
        }

        [Fact]
        public void Eat_and_shopping_lists_open_links_or_say_none()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                var eat = Phone.Open("EAT AND SLEEP");
                await Ui.Until(() => Titles(List(eat)).Count == 2);
                Assert.Contains("- <https://example.org/img/p3.jpg>\n  - <https://example.org/img/p4.jpg>\n", Screen.Text);
                Phone.TapRow(List(eat), p => ((POI)p).Title == "Trattoria");
                Assert.Equal("https://example.org/eat", Screen.OpenedUris.Last().OriginalString);
                Phone.TapRow(List(eat), p => ((POI)p).Title == "Hostel");
                await Ui.Until(() => Screen.Alerts.Count > 0 && Screen.Alerts.Last().Message == "NO LINK SET");

                var shopping = Phone.Open("SHOPPING");
                await Ui.Until(() => Screen.Text.Contains("No items available at the moment"));
                Assert.Empty(Titles(List(shopping)));
            });
        }

        [Fact]
        public void Boat_buttons_and_sections_show_their_content()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                var boat = Phone.Open("BOOK THE CRUISE");
                await Ui.Until(() => Screen.Text.Contains("Cruise") && Screen.Text.Contains("By boat"));
                TapParent(Named<Label>(boat, "linkbutton"));
                Assert.Equal("https://example.org/boat", Screen.OpenedUris.Last().OriginalString);

                var buttons = Phone.Open("USEFUL BUTTONS");
                await Ui.Until(() => Phone.Find<Grid>(buttons) != null);
                var grid = Phone.Find<Grid>(buttons);
                Assert.Equal(new[] { (0, 0), (1, 0), (2, 0), (0, 1) }, grid.Children.Select(c => (Grid.GetColumn(c), Grid.GetRow(c))));
                Assert.Single(Named<StackLayout>(buttons, "buttons_container").Children);
                Ui.Tap(Phone.Find<Label>(grid, l => l.Text == "Two").Parent as View);
                Assert.Equal("https://example.org/k2", Screen.OpenedUris.Last().OriginalString);

                foreach (var (entry, text) in new[] { ("ABOUT US", "About text"), ("CONTACTS", "Contacts text"), ("PRIVACY", "Privacy text") })
                {
                    Phone.Open(entry);
                    await Ui.Until(() => Screen.Text.Contains(text));
                }
                Phone.Main.Detail = new NavigationPage(new PartnersPage());
                await Ui.Until(() => Screen.Text.Contains("Partners text"));
            });
        }

        [Fact]
        public void Login_registration_and_reset_talk_to_the_server()
        {
            Ui.Run(async () =>
            {
                var app = await Phone.Launch();
                var login = new LoginPage();
                app.MainPage = new NavigationPage(login);
                await Ui.Until(() => Screen.Pages.Contains(login));
                Named<Entry>(login, "username").Text = "anna";
                Named<Entry>(login, "password").Text = "segreta1";
                Ui.Click(Named<Button>(login, "loginButton"));
                await Ui.Until(() => Screen.Alerts.LastOrDefault()?.Message == "Error, please check your credentials");

                Ui.Click(Named<Button>(login, "registerButton"));
                await Ui.Until(() => login.Navigation.NavigationStack.Last() is RegistrationPage);
                var registration = login.Navigation.NavigationStack.Last();
                Named<Entry>(registration, "username").Text = "anna";
                Named<Entry>(registration, "email").Text = "non-una-email";
                Named<Entry>(registration, "password").Text = "segreta1";
                Named<Entry>(registration, "password_repeat").Text = "segreta2";
                Ui.Click(Named<Button>(registration, "registerButton"));
                await Ui.Until(() => Screen.Alerts.LastOrDefault()?.Message == "You must accept the privacy policy to continue");

                Named<Switch>(registration, "privacySwitch").IsToggled = true;
                Ui.Click(Named<Button>(registration, "registerButton"));
                await Ui.Until(() => Screen.Text.Contains("Enter a valid email address.") && Screen.Text.Contains("The two password fields didn't match."));

                Named<Entry>(registration, "email").Text = "anna@example.org";
                Named<Entry>(registration, "password_repeat").Text = "segreta1";
                Ui.Click(Named<Button>(registration, "registerButton"));
                await Ui.Until(() => app.MainPage is MainPage);
                Assert.Equal("Successfully registered and logged in", Screen.Alerts.Last().Message);
                var key = CrossSettings.Current.GetValueOrDefault("login_key", "");
                Assert.Equal(32, key.Length);

                login = new LoginPage();
                app.MainPage = new NavigationPage(login);
                Named<Entry>(login, "username").Text = "anna";
                Named<Entry>(login, "password").Text = "segreta1";
                Ui.Click(Named<Button>(login, "loginButton"));
                await Ui.Until(() => app.MainPage is MainPage);
                Assert.Equal(key, CrossSettings.Current.GetValueOrDefault("login_key", ""));

                login = new LoginPage();
                app.MainPage = new NavigationPage(login);
                Ui.Click(Named<Button>(login, "resetPasswordButton"));
                await Ui.Until(() => login.Navigation.NavigationStack.Last() is ResetPasswordPage);
                var reset = login.Navigation.NavigationStack.Last();
                Named<Entry>(reset, "email").Text = "anna@example.org";
                Ui.Click(Named<Button>(reset, "loginButton"));
                await Ui.Until(() => login.Navigation.NavigationStack.Count == 1);
                Assert.Equal("Password reset e-mail has been sent.", Screen.Alerts.Last().Message);
            });
        }
    }
}
