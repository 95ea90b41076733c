/*
 * Loads upcoming events for a list, sorted by start time. The events are either the server's
 * latest events or those of one city. LoadItems picks the endpoint from CurrentId, keeps a city's
 * events from today onward, sorts them, passes the result to itemsLoaded and returns it. GetCities
 * fetches the city list.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System;
using System.Linq;
using ZenneRen.Models;
using Lannolio.Network;
using Lannolio.ViewModels;

namespace ZenneRen.ViewModels
{
    public class EventViewModel : ItemsBaseViewModel<Event>
    {
        public delegate void EventViewModelDelegate(ObservableCollection<Event> items);
        /// <summary>
        /// Called with the sorted list at the end of every LoadItems. It has no null check, so it
        /// must be assigned before loading.
        /// </summary>
        public EventViewModelDelegate itemsLoaded;
        public string CurrentId { get; set; }

        public override async Task<ObservableCollection<Event>> LoadItems() {
            ObservableCollection<Event> items;
            // A null id means no city is chosen, so the server's latest-events list is used
            // without date filtering.
            if (CurrentId == null) {
                items = await Rest.Get<ObservableCollection<Event>>("api/event_last/");
            } else {
                City city = await Rest.Get<City>("api/city/" + CurrentId + "/");
                items = new ObservableCollection<Event>();
                foreach (Event e in city.event_set) {
                    // DateTime.Today is midnight, so events that started earlier today are kept
                    // and only those from earlier days are dropped.
                    if(e.start_datetime >= DateTime.Today) {
                        items.Add(e);
                    }
                }
            }
            items = new ObservableCollection<Event>(items.OrderBy(evento => evento.start_datetime).ToList());
            itemsLoaded(items);
            return items;
        }

        public async Task<ObservableCollection<City>> GetCities() {
            return await Rest.Get<ObservableCollection<City>>("api/city/");
        }
    }
}
