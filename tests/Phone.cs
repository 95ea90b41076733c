using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZenneRen;
using ZenneRen.Views;

namespace Tests
{
    /// <summary>
    /// Starts the app as its Android head does, against the server replacement running on the
    /// data the test writes.
    /// </summary>
    public static class Phone
    {
        static readonly string dataPath = Path.Combine(Ui.Home, "data.json");
        static readonly WebApplication server;

        static Phone()
        {
            WriteData(Data());
            server = global::Server.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--data", dataPath });
            server.StartAsync().Wait();
            Environment.SetEnvironmentVariable("ZENNEREN_SERVER", server.Urls.First() + "/");
        }

        /// <summary>
        /// The test data set, to change before writing it.
        /// </summary>
        public static JsonObject Data() => JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();

        public static void WriteData(JsonObject data) => File.WriteAllText(dataPath, data.ToJsonString());

        public static string ServerUrl => server.Urls.First() + "/";

        /// <summary>
        /// Launches the app in the device language, on a device without a position fix, and waits
        /// for its home page.
        /// </summary>
        public static async Task<App> Launch(string language = "en", JsonObject data = null)
        {
            WriteData(data ?? Data());
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAsync();
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(language);
            Xamarin.Essentials.Geolocation.DeviceLocation = null;
            await Android.App.Activity.Launch<ZenneRen.Droid.MainActivity>();
            await Ui.Until(() => Screen.Pages.OfType<HomePage>().Any());
            return (App)Application.Current;
        }

        public static MainPage Main => (MainPage)Application.Current.MainPage;

        public static Page Current => ((NavigationPage)Main.Detail).CurrentPage;

        /// <summary>
        /// The row of a list as the user taps it.
        /// </summary>
        public static void TapRow(ListView list, Func<object, bool> item)
        {
            var items = list.ItemsSource.Cast<object>().ToList();
            list.NotifyRowTapped(items.IndexOf(items.First(item)), null);
        }

        /// <summary>
        /// Chooses the menu entry, as the user does, and returns the page it opens.
        /// </summary>
        public static Page Open(string entry)
        {
            var menu = Main.Master.Descendants().OfType<ListView>().Single();
            TapRow(menu, item => ((MenuPageItem)item).Title == entry);
            return Current;
        }

        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            root.Descendants().OfType<T>().FirstOrDefault(match ?? (_ => true));
    }
}
