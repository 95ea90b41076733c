using System.Text;
using Android.Provider;
using Android.Util;
using Android.Webkit;
using Lannolio.Controls;
using Xamarin.Forms;
using NavigationPageRenderer = Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer;

namespace Lannolio.Droid
{
    public class DeviceInformations: Lannolio.Device.IDeviceInformations
    {
        public string Identifier()
        {
            return Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);

        }

        public string Name()
        {
            return Settings.System.GetString(Android.App.Application.Context.ContentResolver, "device_name");
        }

        public int[] ScreenDimensions()
        {
            DisplayMetrics displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;
            return new int[] { displayMetrics.WidthPixels, displayMetrics.HeightPixels };
        }
    }
}
