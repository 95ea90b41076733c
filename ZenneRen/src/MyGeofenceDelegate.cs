/*
 * Handles Shiny geofence events. On entering a region, it vibrates and records the region as a
 * discovered POI. It then tells the UI and has the app refresh its watched geofences.
 */
using System;
using System.Threading.Tasks;
using Plugin.PushNotification.Abstractions;
using Shiny;
using Shiny.Locations;
using Xamarin.Forms;
using Xamarin.Essentials;
using Lannolio.Data;
using ZenneRen.Models;

namespace ZenneRen
{
    public class MyGeofenceDelegate : IGeofenceDelegate
    {
        public async Task OnStatusChanged(GeofenceState newStatus, GeofenceRegion region)
        {
            if (newStatus == GeofenceState.Entered)
            {
                Vibration.Vibrate();

                var discovered_poi = new POI_discovered
                {
                    id = int.Parse(region.Identifier),
                    discover_datetime = DateTime.Now
                };
                ((AppDatabase)Database.Current).InsertNewPOI(discovered_poi);

                Device.BeginInvokeOnMainThread(() => {
                    MessagingCenter.Send(new Message(), App.POI_NOTIFICATION_RECEIVED);
                });
                (Application.Current as App).UpdateGeofences();
            }
        }
    }
}
