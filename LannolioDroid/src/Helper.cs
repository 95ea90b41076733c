/*
 * Holds the main activity and toolbar font name as shared static state. It also turns a
 * Xamarin.Forms view into an Android view by rendering it, sizing it to a rectangle, and laying
 * out both views at that size.
 */
using Android.App;
using Android.Views;
using Lannolio.Controls;
using Xamarin.Forms;
using Android.Content.Res;
using Xamarin.Forms.Platform.Android;

namespace Lannolio.Droid
{
    public static class Helper
    {
        public static Activity MainActivity;
        public static string ToolbarFontFamily;

        public static global::Android.Views.View ConvertFormsToNative(Xamarin.Forms.View view, Rectangle size)
        {
            IVisualElementRenderer vRenderer = Platform.CreateRendererWithContext(view, global::Android.App.Application.Context);
            global::Android.Views.View nativeView = vRenderer.View;
            vRenderer.Tracker.UpdateLayout();
            var layoutParams = new global::Android.Views.ViewGroup.LayoutParams(
                (int)size.Width, (int)size.Height);
            nativeView.LayoutParameters = layoutParams;
            view.Layout(size);
            // Only the rectangle's width and height are used here, cast to int (100.7 becomes
            // 100), with the native view placed at 0,0.
            nativeView.Layout(0, 0, (int)size.Width, (int)size.Height);

            return nativeView;
        }
    }
}
