using System;
using System.Globalization;
using Android.App;
using Android.OS;
using Shiny;
using Xamarin.Forms.Platform.Android;

namespace ZenneRen.Droid
{
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Lannolio.Droid.Helper.MainActivity = this;
            ShinyHost.Init(new SampleStartup());

            var app = new App();
            // ZENNEREN_SERVER points the app at another server, such as the replacement in stubs/Server.
            var server = Environment.GetEnvironmentVariable("ZENNEREN_SERVER");
            if (server != null)
            {
                Lannolio.Settings.RestUrl = server + "{0}";
                Lannolio.Settings.RestUrlBase = server;
            }
            // ZENNEREN_POSITION ("latitude,longitude") is where the device starts; without it the
            // device has no position fix.
            var position = Environment.GetEnvironmentVariable("ZENNEREN_POSITION")?.Split(',');
            if (position != null)
                Xamarin.Essentials.Geolocation.DeviceLocation = new Xamarin.Essentials.Location(
                    double.Parse(position[0], CultureInfo.InvariantCulture), double.Parse(position[1], CultureInfo.InvariantCulture));
            LoadApplication(app);
        }

        /// <summary>
        /// The OS launches the activity; each input line is one action of the user's (see
        /// Screen.Input), and the app runs until its input closes.
        /// </summary>
        static void Main()
        {
            Activity.Launch<MainActivity>().Wait();
            Screen.Idle().Wait();
            string line;
            while ((line = Console.ReadLine()) != null)
                Screen.Input(line).Wait();
        }
    }
}
