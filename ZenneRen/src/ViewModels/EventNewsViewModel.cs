/*
 * Supplies events to the generic items view model: the LoadItems override requests api/event/
 * through Rest.Get and returns the result as an observable collection of Event.
 */
using ZenneRen.Models;
using Lannolio.Network;
using Lannolio.ViewModels;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ZenneRen.ViewModels
{
    public class EventNewsViewModel : ItemsBaseViewModel<Event>
    {
        #region Contructor

        public EventNewsViewModel()
        {
        }

        #endregion

        #region Backend
                  
        public override async Task<ObservableCollection<Event>> LoadItems()
        {
            return await Rest.Get<ObservableCollection<Event>>("api/event/", true, true);
        }

        #endregion
    }
}
