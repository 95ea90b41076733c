/*
 * Loads all itineraries from the server and returns them sorted by their order field, ascending.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using Lannolio.Network;
using Lannolio.ViewModels;
using ZenneRen.Models;

namespace ZenneRen.ViewModels
{
    public class ItinerariViewModel : ItemsBaseViewModel<Itinerario>
    {
        protected bool _is_empty { get; set; }
        /// <summary>
        /// Bindable empty-state flag that raises IsEmpty on every set. LoadItems here never sets
        /// it.
        /// </summary>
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

        public override async Task<ObservableCollection<Itinerario>> LoadItems()
        {
            // OrderBy is stable, so itineraries with the same order value keep the server's
            // relative order.
            return new ObservableCollection<Itinerario>((await Rest.Get<ObservableCollection<Itinerario>>("api/itinerari/")).OrderBy(itinerario => itinerario.order));
        }
    }
}
