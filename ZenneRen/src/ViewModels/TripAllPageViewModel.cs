/*
 * Lists every stop of one itinerary as points of interest, in stop order. It fetches the itinerary
 * again by id instead of using the stops the caller passed in. Unlike TripPageViewModel, it does
 * not filter by discovered points.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lannolio.Network;
using Lannolio.ViewModels;
using Lannolio.Data;
using I18NPortable;
using ZenneRen.Models;

namespace ZenneRen.ViewModels
{
    public class TripAllPageViewModel : ItemsBaseViewModel<POI>
    {
        public Itinerario _trip;
        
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
        /// Only the trip's id is used later. LoadItems reads the stops from a freshly fetched copy.
        /// </summary>
        public TripAllPageViewModel(Itinerario trip)
        {
            this.Title = "Tour".Translate();
            _trip = trip;
        }

        public override async Task<ObservableCollection<POI>> LoadItems()
        {
            var itinerario = await Rest.Get<Itinerario>(string.Format("api/itinerario/{0}/", _trip.id));
            ObservableCollection<POI> pois = new ObservableCollection<POI>();
            foreach (Tappa t in itinerario.tappe_set)
            {
                // Each stop contributes its tappa as is, so a stop without one adds a null entry.
                pois.Add(t.tappa);
            }
            return pois;
        }
    }
}
