// Replacement for Xamarin.FFImageLoading.Forms, which the registry does not serve: CachedImage is
// an Image with the extra properties the app's XAML sets.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }
        public bool DownsampleToViewSize { get; set; }
    }
}
