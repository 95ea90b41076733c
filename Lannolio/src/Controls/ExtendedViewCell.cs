/*
 * Adds a bindable boolean SelectedBackgroundColor property to ViewCell, so bindings or XAML can
 * set it per cell.
 */
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class ExtendedViewCell : ViewCell
    {
        /// <summary>
        /// Registered with type bool and default true; the wrapper below reads and writes through
        /// this store.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create("SelectedBackgroundColor", typeof(bool), typeof(ExtendedViewCell), true);
        public bool SelectedBackgroundColor
        {
            get { return (bool)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
