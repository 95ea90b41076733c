// Stand-in of the Xamarin.Forms Android activity (Xamarin.Forms.Platform.Android.
// FormsAppCompatActivity): shows the loaded application on the screen and, as the real one does,
// starts it when the activity first starts, puts it to sleep when the activity stops and resumes it
// when the activity starts again.
namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        bool stopped;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
            Screen.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (stopped)
                application?.SendResume();
            else
                application?.SendStart();
            stopped = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            stopped = true;
            application?.SendSleep();
        }
    }
}
