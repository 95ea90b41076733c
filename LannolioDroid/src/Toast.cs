/*
 * Shows short native Android toast messages for shared code, through Xamarin.Forms
 * DependencyService.
 */
using Lannolio.Controls;
using Xamarin.Forms;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Android.Views;

[assembly: Dependency(typeof(Lannolio.Droid.Toast))]

namespace Lannolio.Droid
{
    public class Toast : Lannolio.Controls.IToast
    {
        public void DismissToastDeterminate()
        {
        }

        public void ShowToast(string text)
        {
            // Helper.MainActivity is the context, so it must be set before any toast is shown.
            Android.Widget.Toast.MakeText(Helper.MainActivity, text, ToastLength.Short).Show();
        }

        public void ShowToastDeterminate(string text , float percentage)
        {
           
        }
    }
}
