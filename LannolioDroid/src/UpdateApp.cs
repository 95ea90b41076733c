/*
 * Registers the Android implementation of IUpdateApp with Xamarin.Forms DependencyService, so
 * shared code can resolve it.
 */
using Android.Content.Pm;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Lannolio.Droid.UpdateApp))]

namespace Lannolio.Droid
{
    public class UpdateApp : Lannolio.Device.IUpdateApp
    {


        public UpdateApp()
        {
        }

        public string GetVersion()
        {
            return null;
        }

        public void Update()
        {
        }
    }
}
