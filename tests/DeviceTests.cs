using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Shiny;
using Shiny.Locations;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZenneRen;
using ZenneRen.Models;
using ZenneRen.Views;

namespace Tests
{
    public class DeviceTests
    {
        static string[] Monitored() => ShinyHost.Resolve<IGeofenceManager>().GetMonitorRegions().Result.Select(r => r.Identifier).ToArray();

        [Fact]
        public void Entering_a_geofence_discovers_its_stop()
        {
            Ui.Run(async () =>
            {
                var data = Phone.Data();
                for (var id = 100; id < 120; id++)
                    data["pois"].AsArray().Add(new JsonObject { ["id"] = id, ["category"] = "far", ["latitude"] = 46 + id / 1000.0, ["longitude"] = 9.0, ["radius"] = 100 });
                await Phone.Launch(data: data);
                var db = (AppDatabase)Lannolio.Data.Database.Current;
                db.GetConnection().Query<POI_discovered>("DELETE FROM POI_discovered");
                var tour = (TripAllPage)Phone.Open("START THE TOUR");
                await Ui.Until(() => db.GetNearestGeofence(0, 0, 0).Count == 27);
                Assert.Empty(Monitored());

                Geolocation.DeviceLocation = new Location(45.975, 9.28);
                Phone.Open("START THE TOUR");
                await Ui.Until(() => Monitored().Length == 20);
                Assert.Equal(new[] { "1", "7", "3", "4", "5", "6", "2" }, Monitored().Take(7));
                await Phone.Current.Navigation.PushAsync(new TripPage(new Itinerario { id = 1 }));
                await Ui.Until(() => Screen.Text.Contains("Welcome!"));

                Geolocation.DeviceLocation = new Location(45.9790, 9.2800);
                await Ui.Until(() => Screen.Text.Contains("- <https://example.org/img/p1.jpg> | Lighthouse") && !Monitored().Contains("1") && Monitored().Length == 20);
                Assert.Equal("Congratulations! You have just discovered a new point of interest.", Screen.Alerts.Last().Message);
                Assert.Equal(1, db.GetDiscoveredPOI().Single().id);
                Assert.Equal("7", Monitored()[0]);
            });
        }

        [Fact]
        public void Play_reads_the_text_and_leaving_stops_it()
        {
            Ui.Run(async () =>
            {
                await Phone.Launch();
                var tour = Phone.Open("START THE TOUR");
                await Ui.Until(() => Phone.Find<ListView>(tour).ItemsSource.Cast<object>().Count() == 2);
                Phone.TapRow(Phone.Find<ListView>(tour), p => ((POI)p).id == 1);
                await Ui.Until(() => Phone.Current is POIDetailPage && Phone.Current.Descendants().OfType<Lannolio.Views.AutoWebView>().Any(web => web.HeightRequest > 0));
                var play = Phone.Current.FindByName<Image>("playButton");

                Ui.Tap((View)play.Parent);
                Assert.Equal("The lighthouse & the harbour", TextToSpeech.Speaking);
                Assert.Equal("stop.png", ((FileImageSource)play.Source).File);
                Ui.Tap((View)play.Parent);
                await Ui.Until(() => TextToSpeech.Speaking == null);
                Assert.Equal("play.png", ((FileImageSource)play.Source).File);

                Ui.Tap((View)play.Parent);
                Assert.NotNull(TextToSpeech.Speaking);
                await Phone.Current.Navigation.PopAsync();
                await Ui.Until(() => TextToSpeech.Speaking == null);
            });
        }
    }
}
