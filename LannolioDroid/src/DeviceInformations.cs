/*
 * Supplies device details to shared code through Xamarin.Forms DependencyService. It reads the
 * Android ID from secure settings and the "device_name" value from system settings. It also takes
 * the screen size in pixels from the system display metrics.
 */
using System.Text;
using Android.Provider;
using Android.Util;
using Android.Webkit;
using Lannolio.Controls;
using Xamarin.Forms;
using NavigationPageRenderer = Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer;

[assembly: Dependency(typeof(Lannolio.Droid.DeviceInformations))]

namespace Lannolio.Droid
{
    public class DeviceInformations: Lannolio.Device.IDeviceInformations
    {
        public string Identifier()
        {
            return Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);

        }

        public string Name()
        {
            // Android returns null when this setting has no value.
            return Android.Provider.Settings.System.GetString(Android.App.Application.Context.ContentResolver, "device_name");
        }

        public int[] ScreenDimensions()
        {
            DisplayMetrics displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;
            // Width comes first and height second, in physical pixels.
            return new int[] { displayMetrics.WidthPixels, displayMetrics.HeightPixels };
        }
    }
}
