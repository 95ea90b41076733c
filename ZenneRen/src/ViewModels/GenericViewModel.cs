/*
 * Fetches one section by id. Assigning section_id starts the request, and when it completes, item
 * is replaced and a change for item is raised.
 */
using System;
using Lannolio.Network;
using Lannolio.ViewModels;
using ZenneRen.Models;

namespace ZenneRen.ViewModels {
    public class GenericViewModel : NotifyPropertyChanged {
        public int _section_id;

        public int section_id {
            get {
                return _section_id;
            }
            set {
                _section_id = value;
                // LoadItem is not awaited, so the setter returns before item changes.
                LoadItem();
            }
        }

        public Section item { get; set; }

        public async void LoadItem() {
            item = await Rest.Get<Section>(string.Format("api/section/{0}/", _section_id));
            OnPropertyChanged("item");
        }
    }
}
