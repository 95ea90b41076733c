using Xamarin.Forms;

namespace Lannolio.Views
{
    /// <summary>
    /// A web view whose renderer sets its height to the content's.
    /// </summary>
    public class AutoWebView : WebView
    {
    }
}
