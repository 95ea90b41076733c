// Stand-in of Android's activity (Android.App.Activity) and of the OS launching one: Launch
// creates the activity on the main thread and takes it through create, start and resume; when the
// user leaves the app and comes back, the OS pauses and stops it, then starts and resumes it.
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

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        /// <summary>
        /// The activity the OS launched last, the one on the screen.
        /// </summary>
        internal static Activity Foreground { get; private set; }

        internal void LeaveAndReturn()
        {
            OnPause();
            OnStop();
            OnStart();
            OnResume();
        }

        public static Task<T> Launch<T>() where T : Activity, new()
        {
            return Looper.MainLooper.Run(() =>
            {
                var activity = new T();
                activity.OnCreate(new Bundle());
                activity.OnStart();
                activity.OnResume();
                Foreground = activity;
                return activity;
            });
        }
    }
}
