/*
 * Label subclass that adds no behaviour of its own here.
 */
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {

        }

    }
}
