/*
 * Resolves a file name to a path inside the app's personal documents folder for shared code,
 * through DependencyService.
 */
using System;
using System.IO;
using Lannolio.Device;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(Lannolio.Droid.GetLocalPath))]

namespace Lannolio.Droid
{
    public class GetLocalPath : Lannolio.Device.IGetLocalPath
    {
        string IGetLocalPath.GetLocalPath(string filename)
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // Path.Combine returns filename unchanged if it is already an absolute path.
            return Path.Combine(folderPath, filename);

        }
    }
}
