using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs test code on the main thread of the Android stand-in, as the app's code runs, and
    /// sends the user's taps. Each run gets its own folder for files and settings.
    /// </summary>
    public static class Ui
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));

        static Ui()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Plugin.Settings.SettingsImplementation.FilePath = Path.Combine(Home, "settings.json");
            Screen.Out = TextWriter.Null;
            // Loaded before Forms.Init, so their [assembly: Dependency] registrations are found.
            Lannolio.Droid.Helper.MainActivity = new Android.App.Activity();
            typeof(ZenneRen.App).ToString();
            Looper.MainLooper.Run(() => { Forms.Init(Lannolio.Droid.Helper.MainActivity, null); return true; }).Wait();
        }

        public static void Run(Func<Task> test) => Looper.MainLooper.Run(test).GetAwaiter().GetResult();

        /// <summary>
        /// Waits, on the main thread, until the condition holds; fails after five seconds.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 250 && !condition(); i++)
                await Task.Delay(20);
            if (!condition())
                throw new TimeoutException("condition not met; screen:\n" + Screen.Text);
            await Looper.MainLooper.WhenIdle();
        }

        public static void Tap(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        public static void Click(Button button) => ((IButtonController)button).SendClicked();
    }
}
