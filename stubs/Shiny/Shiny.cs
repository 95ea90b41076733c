// Replacement for Shiny (Shiny.Core and Shiny.Locations), which the registry does not serve: the
// members the app calls. The host builds its services with Microsoft.Extensions.DependencyInjection;
// the geofence manager keeps the monitored regions and, each time the device (the Xamarin.Essentials
// stand-in) reports a position, tells the delegate of each region entered or left.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Shiny.Locations;
using Xamarin.Essentials;

namespace Shiny
{
    public abstract class ShinyStartup
    {
        public abstract void ConfigureServices(IServiceCollection services);
    }

    public static class ShinyHost
    {
        static IServiceProvider services;

        public static void Init(ShinyStartup startup)
        {
            var collection = new ServiceCollection();
            startup.ConfigureServices(collection);
            services = collection.BuildServiceProvider();
        }

        public static T Resolve<T>() => services.GetService<T>();
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        Distance(double meters) => TotalMeters = meters;

        public double TotalMeters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
    }

    public static class ServiceCollectionExtensions
    {
        public static void UseGeofencing<T>(this IServiceCollection services) where T : class, IGeofenceDelegate
        {
            services.AddSingleton<IGeofenceDelegate, T>();
            services.AddSingleton<IGeofenceManager, GeofenceManager>();
        }
    }
}

namespace Shiny.Locations
{
    public enum GeofenceState
    {
        Unknown,
        Entered,
        Exited
    }

    public class GeofenceRegion
    {
        public GeofenceRegion(string identifier, Position center, Distance radius)
        {
            Identifier = identifier;
            Center = center;
            Radius = radius;
        }

        public string Identifier { get; }
        public Position Center { get; }
        public Distance Radius { get; }
        public bool NotifyOnEntry { get; set; } = true;
        public bool NotifyOnExit { get; set; } = true;
        public bool SingleUse { get; set; }
    }

    public interface IGeofenceDelegate
    {
        Task OnStatusChanged(GeofenceState newStatus, GeofenceRegion region);
    }

    public interface IGeofenceManager
    {
        Task<IEnumerable<GeofenceRegion>> GetMonitorRegions();
        Task StartMonitoring(GeofenceRegion region);
        Task StopAllMonitoring();
    }

    class GeofenceManager : IGeofenceManager
    {
        readonly IGeofenceDelegate geofenceDelegate;
        readonly Dictionary<GeofenceRegion, GeofenceState> regions = new Dictionary<GeofenceRegion, GeofenceState>();

        public GeofenceManager(IGeofenceDelegate geofenceDelegate)
        {
            this.geofenceDelegate = geofenceDelegate;
            Geolocation.LocationChanged += location => Check(location);
        }

        public Task<IEnumerable<GeofenceRegion>> GetMonitorRegions()
        {
            lock (regions)
                return Task.FromResult<IEnumerable<GeofenceRegion>>(regions.Keys.ToList());
        }

        public Task StartMonitoring(GeofenceRegion region)
        {
            lock (regions)
                regions[region] = GeofenceState.Unknown;
            Check(Geolocation.DeviceLocation);
            return Task.CompletedTask;
        }

        public Task StopAllMonitoring()
        {
            lock (regions)
                regions.Clear();
            return Task.CompletedTask;
        }

        void Check(Location location)
        {
            if (location == null)
                return;
            var changes = new List<(GeofenceState, GeofenceRegion)>();
            lock (regions)
            {
                foreach (var region in regions.Keys.ToList())
                {
                    var distance = Location.CalculateDistance(location, new Location(region.Center.Latitude, region.Center.Longitude), DistanceUnits.Kilometers) * 1000;
                    var state = distance <= region.Radius.TotalMeters ? GeofenceState.Entered : GeofenceState.Exited;
                    var before = regions[region];
                    regions[region] = state;
                    if (state == before || (state == GeofenceState.Exited && before == GeofenceState.Unknown))
                        continue;
                    if (state == GeofenceState.Entered ? region.NotifyOnEntry : region.NotifyOnExit)
                    {
                        changes.Add((state, region));
                        if (region.SingleUse)
                            regions.Remove(region);
                    }
                }
            }
            foreach (var (state, region) in changes)
                Notify(state, region);
        }

        /// <summary>
        /// Tells the delegate on the thread that reported the position, as work still running there.
        /// </summary>
        async void Notify(GeofenceState state, GeofenceRegion region) => await geofenceDelegate.OnStatusChanged(state, region);
    }
}
