/*
 * Applies the font asset named by Helper.ToolbarFontFamily to the navigation bar's title text.
 * When a child of exactly the AppCompat Toolbar type is added, the renderer keeps it and listens
 * for that toolbar's own child views. The first TextView or AppCompatTextView added gets the
 * typeface loaded from the app's assets. The handler then unsubscribes, so later text views keep
 * their default font.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Lannolio.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

[assembly: ExportRenderer(typeof(Lannolio.Controls.CustomNavigationPage), typeof(Lannolio.Droid.FontNavigationPageRenderer))]

namespace Lannolio.Droid
{
    public class FontNavigationPageRenderer : Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer
    {
        /// <summary>
        /// The latest toolbar seen, used by the handler to unsubscribe from the toolbar it was
        /// attached to.
        /// </summary>
        Toolbar toolbar;

        public FontNavigationPageRenderer(Context context) : base(context) { }

        public override void OnViewAdded(global::Android.Views.View child)
        {
            base.OnViewAdded(child);


            // Exact type comparison, so subclasses of Toolbar are not matched.
            if (child.GetType() == typeof(Toolbar))
            {
                toolbar = (Toolbar)child;
                toolbar.ChildViewAdded += Toolbar_ChildViewAdded;

            }


        }

        private void Toolbar_ChildViewAdded(object sender, ChildViewAddedEventArgs e)
        {
            if (e.Child.GetType() == typeof(TextView))
            {
                TextView textView = (TextView)e.Child;
                var typeface = Typeface.CreateFromAsset(Helper.MainActivity.ApplicationContext.Assets, Helper.ToolbarFontFamily);
                textView.Typeface = typeface;

                // Unsubscribing after the first match means only the first text view, the title,
                // is restyled.
                toolbar.ChildViewAdded -= Toolbar_ChildViewAdded;

            }
            // Needed because the exact type check above does not match AppCompatTextView, which
            // the toolbar may use for its title.
            if (e.Child.GetType() == typeof(AppCompatTextView))
            {
                var textView = (AppCompatTextView)e.Child;
                var typeface = Typeface.CreateFromAsset(Helper.MainActivity.ApplicationContext.Assets, Helper.ToolbarFontFamily);
                textView.Typeface = typeface;

                toolbar.ChildViewAdded -= Toolbar_ChildViewAdded;
            }
        }
    }
}
