/*
 * SQLite row keyed by id that stores a point's latitude and longitude plus an integer radius.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

using Shiny;
using Shiny.Locations;

using SQLite;

namespace ZenneRen.Models
{
    public class POI_geofence
	{
		[PrimaryKey]
		public int id { get; set; }

		public int radius { get; set; }
		public double latitude { get; set; }
		public double longitude { get; set; }
	}
}
