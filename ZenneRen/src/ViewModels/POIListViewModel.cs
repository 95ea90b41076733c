/*
 * Loads points of interest from whatever endpoint ApiPath names and sets IsEmpty from the result,
 * so one view model serves several lists.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lannolio.ViewModels;
using ZenneRen.Models;
using Lannolio.Network;
using System;

namespace ZenneRen.ViewModels {
    public class POIListViewModel : ItemsBaseViewModel<POI>
    {
        /// <summary>
        /// Relative endpoint path, which must be set before LoadItems runs.
        /// </summary>
        public string ApiPath { get; set; }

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

        public override async Task<ObservableCollection<POI>> LoadItems() {
            var pois = await Rest.Get<ObservableCollection<POI>>(ApiPath);
            // Recomputed on every load, so the flag follows the latest result in both directions.
            this.IsEmpty = pois.Count == 0;
            return pois; 
        }
    }
}
