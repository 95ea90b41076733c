using System;
using System.Collections.Generic;
using System.Linq;
using Lannolio.Controls;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZenneRen;
using ZenneRen.Models;
using ZenneRen.Templates;
using ZenneRen.Views;

namespace Tests
{
    public class AppTests
    {
        [Theory]
        [InlineData("it", "TOUR SUL LAGO", "INIZIA IL TOUR")]
        [InlineData("en", "LAKE TOUR", "START THE TOUR")]
        public void Start_shows_home_and_menu_in_the_device_language(string language, string tile, string menuEntry)
        {
            Ui.Run(async () =>
            {
                await Phone.Launch(language);
                Assert.IsType<HomePage>(Phone.Current);
                Assert.True(Screen.Text.Contains(tile), Screen.Text);
                Assert.Contains("> | " + menuEntry, Screen.Text);
                Assert.Equal(6, Phone.Current.Descendants().OfType<StackLayout>().Count(s => s.GestureRecognizers.Count > 0 && s.Parent is Grid));
                Assert.Equal(6, CrossSettings.Current.GetValueOrDefault("db_version", 0));
                var tables = ((AppDatabase)Lannolio.Data.Database.Current).GetConnection().Query<Table>("SELECT name FROM sqlite_master WHERE type = 'table'");
                Assert.Contains(tables, t => t.name == "POI_discovered");
                Assert.Contains(tables, t => t.name == "POI_geofence");
            });
        }

        public class Table
        {
            public string name { get; set; }
        }

        [Fact]
        public void Menu_entries_and_home_tiles_open_their_pages()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                var menu = Phone.Main.Master.Descendants().OfType<ListView>().Single();
                var items = (List<MenuPageItem>)menu.ItemsSource;
                foreach (var item in items.Where(i => !i.isSeparator))
                {
                    Phone.TapRow(menu, i => i == item);
                    Assert.IsType(item.TargetType, Phone.Current);
                    Assert.Null(menu.SelectedItem);
                }
                var before = Phone.Current;
                Phone.TapRow(menu, i => i == items.Last());
                Assert.NotSame(before, Phone.Current);

                var cells = ((ITemplatedItemsView<Cell>)menu).TemplatedItems.Cast<ExtendedViewCell>().ToList();
                Assert.All(cells.Where((c, i) => items[i].isSeparator), c => Assert.False(c.SelectedBackgroundColor));
                Assert.All(cells.Where((c, i) => !items[i].isSeparator), c => Assert.True(c.SelectedBackgroundColor));

                foreach (var (title, page) in new[] { ("LAKE TOUR", typeof(TripAllPage)), ("ITINERARIES", typeof(ItinerariPage)), ("EVENTS", typeof(EventPage)),
                    ("EAT AND SLEEP", typeof(ScopriDormireMangiarePage)), ("SHOPPING", typeof(ScopriShoppingPage)), ("BOOK THE CRUISE", typeof(ScopriBattelloPage)) })
                {
                    Phone.TapRow(menu, i => i == items[0]);
                    Ui.Tap((View)Phone.Find<Label>(Phone.Current, l => l.Text == title).Parent);
                    Assert.IsType(page, Phone.Current);
                }
                await Ui.Until(() => true);
            });
        }

        [Fact]
        public void Header_presents_the_menu_and_goes_back()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                var home = Phone.Current;
                Ui.Tap(((CustomHeader)home.FindByName("headerview")).FindByName<StackLayout>("MenuButton"));
                Assert.True(Phone.Main.IsPresented);

                var tour = new TripPage(new Itinerario { id = 1 });
                await Phone.Main.Detail.Navigation.PushAsync(tour);
                Ui.Tap(tour.headerview.FindByName<StackLayout>("BackButton"));
                await Ui.Until(() => Phone.Current == home);
            });
        }

        [Fact]
        public void Overlay_calls_its_login_and_dismiss_callbacks()
        {
            Ui.Run(async () =>
            {
                var calls = new List<string>();
                var overlay = new OverlayView { LoginClicked = () => calls.Add("login"), DismissClicked = () => calls.Add("dismiss") };
                Ui.Click(overlay.loginButton);
                Ui.Click(overlay.dismissButton);
                Assert.Equal(new[] { "login", "dismiss" }, calls);
            });
        }

        [Fact]
        public void AppDatabase_keeps_recent_discoveries_and_finds_the_nearest_regions()
        {
            Ui.Run(async () =>
            {
                var db = new AppDatabase();
                Lannolio.Data.Database.Current = db;
                db.CheckDatabaseUpdate();
                db.GetConnection().Query<POI_discovered>("DELETE FROM POI_discovered");
                var now = DateTime.Now;
                db.InsertNewPOI(new POI_discovered { id = 1, discover_datetime = now.AddDays(-2) });
                db.InsertNewPOI(new POI_discovered { id = 2, discover_datetime = now.AddHours(-3) });
                db.InsertNewPOI(new POI_discovered { id = 3, discover_datetime = now.AddDays(-3) });
                db.InsertNewPOI(new POI_discovered { id = 3, discover_datetime = now.AddMinutes(-1) });
                Assert.Equal(new[] { 3, 2 }, db.GetDiscoveredPOI().Select(d => d.id));

                var pois = new System.Collections.ObjectModel.ObservableCollection<POI> { new POI { id = 2 }, new POI { id = 9 }, new POI { id = 3 } };
                Assert.Equal(new[] { 2, 3 }, db.GetValidDiscoveredPOI(pois).Select(p => p.id));

                db.UpdateGeofenceRegions(new List<POI_geofence> { new POI_geofence { id = 8, latitude = 50, longitude = 10 } });
                db.UpdateGeofenceRegions(new List<POI_geofence>
                {
                    new POI_geofence { id = 2, latitude = 45.001, longitude = 9 },
                    new POI_geofence { id = 4, latitude = 45.3, longitude = 9 },
                    new POI_geofence { id = 5, latitude = 45.02, longitude = 9 },
                    new POI_geofence { id = 6, latitude = 45.1, longitude = 9 },
                    new POI_geofence { id = 7, latitude = 45.1, longitude = 9 },
                });
                Assert.Equal(new[] { 5, 6 }, db.GetNearestGeofence(45, 9, 2).Select(g => g.id));
                Assert.Equal(new[] { 5, 6, 7, 4 }, db.GetNearestGeofence(45, 9, 0).Select(g => g.id));
                db.UpdateGeofenceRegions(null);
                Assert.Empty(db.GetNearestGeofence(45, 9, 0));
            });
        }
    }
}
