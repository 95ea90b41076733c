// Replacement for Xamarin.Forms.Maps, which the registry does not serve: a map holding its pins
// and the region it was moved to, pins that can be clicked as a tap on the marker does, and the
// geometry of positions, distances and spans. The screen shows the map's pins.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street,
        Satellite,
        Hybrid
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
        Distance(double meters) => Meters = meters;

        public double Meters { get; }
        public double Kilometers => Meters / 1000;

        public static Distance FromMeters(double meters) => new Distance(meters);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public class MapSpan
    {
        const double EarthCircumferenceKm = 40075;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        /// <summary>
        /// The span that reaches radius from the center in every direction.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Kilometers / EarthCircumferenceKm * 360;
            var longitudeDegrees = latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180);
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }

    public class Pin : Element
    {
        public Position Position { get; set; }
        public string Label { get; set; }
        public event EventHandler Clicked;

        /// <summary>
        /// What the platform calls when the user taps the pin's marker.
        /// </summary>
        public void SendMarkerClick() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class Map : View
    {
        public bool IsShowingUser { get; set; }
        public MapType MapType { get; set; }
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;

        /// <summary>
        /// What the screen shows of the map.
        /// </summary>
        public string ScreenText => Pins.Count == 0 ? null : "(map) " + string.Join(", ", Pins.Select(pin => "@" + pin.Label));
    }
}
