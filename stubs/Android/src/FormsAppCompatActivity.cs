// Stand-in of the Xamarin.Forms Android activity (Xamarin.Forms.Platform.Android.
// FormsAppCompatActivity): shows the loaded application on the screen and starts it when the
// activity starts, as the real one does.
namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
            Screen.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }
    }
}
