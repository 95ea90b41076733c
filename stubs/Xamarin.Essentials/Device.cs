// Plain stand-in of the device part of Xamarin.Essentials (its platform build, which a phone runs
// in place of the package's reference build): the members the project calls. The device has no
// position until one is given (DeviceLocation), internet access unless it is set otherwise, no
// vibration motor, and a speaker that prints; the math is real.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy) => DesiredAccuracy = accuracy;

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// The great-circle distance between two locations.
        /// </summary>
        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(locationEnd.Latitude - locationStart.Latitude);
            var dLon = Radians(locationEnd.Longitude - locationStart.Longitude);
            var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Radians(locationStart.Latitude)) * Math.Cos(Radians(locationEnd.Latitude)) * Math.Pow(Math.Sin(dLon / 2), 2);
            var kilometers = 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Kilometers ? kilometers : kilometers / 1.609344;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        /// <summary>
        /// The device's network state, as the OS reports it.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class Geolocation
    {
        static Location deviceLocation;

        /// <summary>
        /// The device's position, as its GPS reports it; null while it has no fix.
        /// </summary>
        public static Location DeviceLocation
        {
            get { return deviceLocation; }
            set
            {
                deviceLocation = value;
                LocationChanged?.Invoke(value);
            }
        }

        public static event Action<Location> LocationChanged;

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(deviceLocation);
    }

    /// <summary>
    /// The device's speaker: prints what it says, and stops when cancelled.
    /// </summary>
    public static class TextToSpeech
    {
        /// <summary>
        /// What is being read now; null when silent.
        /// </summary>
        public static string Speaking { get; private set; }

        public static async Task SpeakAsync(string text, CancellationToken cancelToken = default)
        {
            Speaking = text;
            Console.WriteLine("(speech) " + text);
            try
            {
                await Task.Delay(100 * text.Length, cancelToken);
            }
            catch (TaskCanceledException)
            {
                Console.WriteLine("(speech stopped)");
            }
            if (Speaking == text)
                Speaking = null;
        }
    }

    public static class Vibration
    {
        public static void Vibrate()
        {
        }
    }
}
