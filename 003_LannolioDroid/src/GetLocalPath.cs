using System;
using System.IO;
using Lannolio.Device;
using Android.Content;

namespace Lannolio.Droid
{
    public class GetLocalPath : Lannolio.Device.IGetLocalPath
    {
        string IGetLocalPath.GetLocalPath(string filename)
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            return Path.Combine(folderPath, filename);

        }
    }
}
