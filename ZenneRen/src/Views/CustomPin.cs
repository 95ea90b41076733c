/*
 * Map pin that adds a settable string Tag to the base pin.
 */
using Xamarin.Forms.Maps;

namespace ZenneRen.Views
{
    public class CustomPin : Pin
    {
        public string Tag { get; set; }

        public CustomPin()
        {
        }
    }
}
