/*
 * A NavigationPage subclass that only hands its root page to the base.
 */
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}
