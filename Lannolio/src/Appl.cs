using Xamarin.Forms;

namespace Lannolio
{
    /// <summary>
    /// Base of the caller's application. Holds the styles FormCreator gives its entries and buttons.
    /// </summary>
    public class Appl : Application
    {
        public Appl()
        {
            Resources["entryStyle"] = new Style(typeof(Entry));
            Resources["buttonStyle"] = new Style(typeof(Button));
        }

        /// <summary>
        /// Called by Helper.Logout when the server refuses the stored key.
        /// </summary>
        public virtual void OnUnauthorized()
        {
        }
    }
}
