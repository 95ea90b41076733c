/*
 * Shows text as an indefinite-length Material Snackbar on the main activity's content view,
 * registered as the Xamarin.Forms dependency for the detached-view interface. Helper.MainActivity
 * must be set and AddView called before UpdateText or RemoveView, which act on the stored
 * Snackbar.
 */
using Android.Views;
using Google.Android.Material.Snackbar;
using Lannolio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Activity = Android.App.Activity;
using Color = Android.Graphics.Color;

[assembly: Dependency(typeof(Lannolio.Droid.DetachedView_Droid))]

namespace Lannolio.Droid
{
    public class DetachedView_Droid : Controls.IDetachedView
    {
        private Snackbar nativeView;

        public void AddView(string text)
        {
            var view = Helper.MainActivity.FindViewById(Window.IdContent);
            // LengthIndefinite keeps the bar shown until RemoveView dismisses it.
            nativeView = Snackbar.Make(view, text, Snackbar.LengthIndefinite);
            nativeView.Show();
        }

        public void RemoveView()
        {
            nativeView.Dismiss();
        }

        public void UpdateText(string text)
        {
            nativeView.SetText(text);
        }
    }
}
