/*
 * Registers MyGeofenceDelegate as the handler for Shiny geofence events.
 */
using Microsoft.Extensions.DependencyInjection;
using Shiny;

namespace ZenneRen
{
    public class SampleStartup : ShinyStartup
    {
        public override void ConfigureServices(IServiceCollection builder)
        {
            builder.UseGeofencing<MyGeofenceDelegate>();
        }
    }
}
