using Android.Content.Pm;
using Xamarin.Essentials;

namespace Lannolio.Droid
{
    public class UpdateApp : Lannolio.Device.IUpdateApp
    {


        public UpdateApp()
        {
        }

        public string GetVersion()
        {
            return null;
        }

        public void Update()
        {
        }
    }
}
