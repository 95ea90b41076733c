// Stand-in of Android's activity (Android.App.Activity) and of the OS launching one: Launch
// creates the activity on the main thread and takes it through create, start and resume.
using System.Threading.Tasks;
using Android.OS;

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        readonly Android.Views.ViewGroup content = new Android.Views.ViewGroup();

        public Android.Views.View FindViewById(int id) => id == Android.Views.Window.IdContent ? content : null;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        public static Task<T> Launch<T>() where T : Activity, new()
        {
            return Looper.MainLooper.Run(() =>
            {
                var activity = new T();
                activity.OnCreate(new Bundle());
                activity.OnStart();
                activity.OnResume();
                return activity;
            });
        }
    }
}
