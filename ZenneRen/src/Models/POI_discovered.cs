/*
 * SQLite row recording a discovery time for each id, with id as the primary key.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

using Shiny;
using Shiny.Locations;

using SQLite;

namespace ZenneRen.Models
{
    public class POI_discovered
	{
		[PrimaryKey]
		public int id { get; set; }
		public DateTime discover_datetime { get; set; }

    }
}
