// Plain stand-in of App Center (Microsoft.AppCenter, .Analytics, .Crashes), a reporting service
// that is not rebuilt here: starting it records the services asked for and sends nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static readonly List<Type> StartedServices = new List<Type>();

        public static void Start(string appSecret, params Type[] services) => StartedServices.AddRange(services);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
