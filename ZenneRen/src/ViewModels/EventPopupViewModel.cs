/*
 * Holds a collection of events for a popup and raises an "Items" change notification whenever the
 * whole collection is replaced.
 */
using ZenneRen.Models;
using Lannolio.Network;
using Lannolio.ViewModels;
using System.Collections.ObjectModel;

namespace ZenneRen.ViewModels
{
    public class EventPopupViewModel : BaseViewModel
    {
        #region Properties

        public ObservableCollection<Event> _items;
        public ObservableCollection<Event> Items
        {
            get
            {
                return _items;
            }
            // Replacing the reference is what notifies here; additions or removals inside the
            // collection are reported by ObservableCollection itself.
            set
            {
                _items = value; 
                OnPropertyChanged("Items");
            }
        }

        #endregion

        #region Contructor

        public EventPopupViewModel()
        {
        }

        #endregion
    }
}
