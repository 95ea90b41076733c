/*
 * Local SQLite store for points of interest the user has found and for geofence regions to watch,
 * built on the Lannolio Database base. Reads of discovered points first purge old discoveries.
 * Geofence lookups skip any region whose id is already discovered and rank the rest by distance
 * from a given position. The tables are created by CreateDb and dropped and rebuilt by ResetAll.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lannolio.Data;
using Xamarin.Essentials;

using ZenneRen.Models;

namespace ZenneRen
{
    public class AppDatabase : Database
    {
        /// <summary>
        /// Value reported through DatabaseVersion; raise it when the table layout changes.
        /// </summary>
        int db_version = 6;

        public override int DatabaseVersion()
        {
            return db_version;
        }

        public override void CreateDb()
        {
            this.GetConnection().CreateTable<POI_discovered>();
            this.GetConnection().CreateTable<POI_geofence>();
        }

        public override void ResetAll()
        {
            this.GetConnection().Query<object>("DROP TABLE POI_discovered");
            this.GetConnection().Query<object>("DROP TABLE POI_geofence");
            this.GetConnection().CreateTable<POI_discovered>();
            this.GetConnection().CreateTable<POI_geofence>();
        }

        protected override void CheckDatabaseMigrations(int db_version, int db_version_old)
        {
            
        }

        /// <summary>
        /// Purges stale discoveries, then returns the remaining ones, newest first.
        /// </summary>
        public List<POI_discovered> GetDiscoveredPOI()
        {
            var now = DateTime.Now;
            var threshold = now.AddHours(-4);
            var dayStart = new DateTime(now.Year, now.Month, now.Day);
            // A row is removed only when it is older than both limits, so a discovery lasts until
            // the later of midnight and four hours after it. At 02:00 the limit is 22:00 of the
            // previous day; at 15:00 it is 00:00 today.
            string query = "DELETE FROM POI_discovered WHERE discover_datetime < ? AND discover_datetime < ?";
            this.GetConnection().Query<POI_discovered>(query, dayStart, threshold);

            query = "SELECT * FROM POI_discovered ORDER BY discover_datetime DESC";
            return this.GetConnection().Query<POI_discovered>(query);
        }

        /// <summary>
        /// Keeps the order of the given list and drops any POI whose id has no current discovery
        /// row. This also runs the purge in GetDiscoveredPOI.
        /// </summary>
        public ObservableCollection<POI> GetValidDiscoveredPOI(ObservableCollection<POI> pois)
        {
            var poi_discovered = GetDiscoveredPOI();
            var res = new ObservableCollection<POI>();

            foreach (POI poi in pois)
            {
                if (poi_discovered.Any(item => item.id == poi.id))
                    res.Add(poi);
            }
            return res;
        }

        /// <summary>
        /// Upsert keyed on id: a second discovery of the same point overwrites its timestamp
        /// instead of adding a row.
        /// </summary>
        public void InsertNewPOI(POI_discovered item)
        {
            var items = this.GetConnection().Query<POI_discovered>("SELECT * FROM POI_discovered WHERE id = ?", item.id);
            if (items.Count > 0)
                this.GetConnection().Update(item);
            else
                this.GetConnection().Insert(item);
        }

        public void UpdateGeofenceRegions(List<POI_geofence> items)
        {
            // The table is cleared before the null check, so passing null leaves no regions
            // stored.
            this.GetConnection().Query<POI_geofence>("DELETE FROM POI_geofence");
            if (items == null)
                return;

            foreach(var item in items)
            {
                try
                {
                    this.GetConnection().Insert(item);
                }
                catch {}
            }
        }

        /// <summary>
        /// Returns up to amount undiscovered geofences, closest first, with distance in kilometres.
        /// An amount of zero or less never matches the counter, so every undiscovered geofence is
        /// returned.
        /// </summary>
        public List<POI_geofence> GetNearestGeofence(double latitude, double longitude, int amount = 20)
        {
            var tmp_discovered = this.GetConnection().Query<POI_discovered>("SELECT * FROM POI_discovered");
            var tmp_geofences = this.GetConnection().Query<POI_geofence>("SELECT * FROM POI_geofence");

            var tmp_geofences_dist = new List<KeyValuePair<double, POI_geofence>>();

            foreach (var geofence in tmp_geofences)
            {
                bool isDiscovered = false;
                foreach (var discovered in tmp_discovered)
                {
                    if (discovered.id == geofence.id)
                    {
                        isDiscovered = true;
                        break;
                    }
                }
                if (isDiscovered)
                    continue;

                var curPos = new  Location(latitude, longitude);
                var geofencePos  = new Location(geofence.latitude, geofence.longitude);
                double dist = Location.CalculateDistance(curPos, geofencePos, DistanceUnits.Kilometers);
                tmp_geofences_dist.Add(new KeyValuePair<double, POI_geofence>(dist, geofence));
            }

            // OrderBy is a stable sort, so geofences at equal distance keep their table order.
            var keysList = tmp_geofences_dist.OrderBy(item => item.Key).ToList();
            var res = new List<POI_geofence>();
            int count = 0;
            foreach (var dist in keysList)
            {
                res.Add(dist.Value);
                count++;
                if (count == amount)
                    break;
            }
            return res;
        }
    }
}
