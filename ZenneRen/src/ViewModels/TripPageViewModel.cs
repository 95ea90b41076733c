/*
 * Lists the stops of an itinerary that the user has already discovered, and reloads whenever a
 * point-of-interest notification is published. LoadItems fetches the itinerary and reads the
 * discovered records from the local database. It keeps each stop whose POI id matches a record, in
 * stop order, and then sets IsEmpty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lannolio.Network;
using Lannolio.ViewModels;
using Lannolio.Data;
using I18NPortable;
using ZenneRen.Models;
using ZenneRen.Views;
using Xamarin.Forms;

namespace ZenneRen.ViewModels
{
    public class TripPageViewModel : ItemsBaseViewModel<POI>
    {
        private Itinerario _trip;
        
        protected bool _is_empty { get; set; }
        public bool IsEmpty
        {
            get
            {
                return this._is_empty;
            }
            set
            {
                this._is_empty = value;
                this.OnPropertyChanged("IsEmpty");
            }
        }

        /// <summary>
        /// The trip may be null, in which case the server is asked for itinerary 0.
        /// </summary>
        public TripPageViewModel(Itinerario trip = null)
        {
            this.Title = "Tour".Translate();
            _trip = trip;
            // Subscribes this instance, so each POI_NOTIFICATION_RECEIVED message triggers a
            // reload through the base Load.
            MessagingCenter.Subscribe<Message>(this, App.POI_NOTIFICATION_RECEIVED, delegate (Message message)
            {
                base.Load();
            });
        }

        public override async Task<ObservableCollection<POI>> LoadItems()
        {
            // Example: with no trip the request goes to api/itinerario/0/. With trip id 5 it goes
            // to api/itinerario/5/.
            var itinerario = await Rest.Get<Itinerario>(string.Format("api/itinerario/{0}/", (_trip == null) ? 0 : this._trip.id));
            List<POI_discovered> pois_discoveds = ((AppDatabase)Database.Current).GetDiscoveredPOI();
            ObservableCollection<POI> pois = new ObservableCollection<POI>();
            foreach(Tappa t in itinerario.tappe_set)
            {
                // Each matching record adds the POI once, so a POI recorded twice appears twice.
                // The work grows as stops times records.
                foreach(POI_discovered p in pois_discoveds)
                {
                    POI poi = t.tappa;
                    if (p.id == poi.id) pois.Add(poi);
                }
            }
            // The flag is recomputed on every reload, so it turns false once any stop has been
            // discovered.
            this.IsEmpty = pois.Count == 0;
            return pois;
        }
    }
}
