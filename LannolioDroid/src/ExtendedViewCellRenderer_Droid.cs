/*
 * Renders ExtendedViewCell rows on Android. It builds the cell view with the standard ViewCell
 * renderer. When the cell's SelectedBackgroundColor flag is set and the parent is a native
 * ListView, it clears that list's selection highlight and cache colour hint, so the row's own
 * colours show instead.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Lannolio.Controls;

[assembly: ExportRenderer(typeof(Lannolio.Controls.ExtendedViewCell), typeof(Lannolio.Droid.ExtendedViewCellRenderer_Droid))]

namespace Lannolio.Droid
{
    public class ExtendedViewCellRenderer_Droid : ViewCellRenderer
    {
        /// <summary>
        /// Holds only the view built by the latest call; each call overwrites it.
        /// </summary>
        Android.Views.View cell;
        public static object x;
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Android.Content.Context context)
        {
            cell = base.GetCellCore(item, convertView, parent, context);

            Android.Widget.ListView listView = parent as Android.Widget.ListView;

            // A hard cast, so an item that is not an ExtendedViewCell throws InvalidCastException.
            ExtendedViewCell extendedViewCell = (ExtendedViewCell)item;

            if (listView != null && extendedViewCell.SelectedBackgroundColor)
            {
                // Disable default Xamarin Forms' ViewCell background color effect
                listView.SetSelector(Android.Resource.Color.Transparent);
                // A transparent cache colour hint stops the list from painting a solid colour
                // behind rows while scrolling.
                listView.CacheColorHint = Android.Graphics.Color.Transparent;
            }
            
            return cell;
        }

    }
}
