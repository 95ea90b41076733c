/*
 * Wraps one Event for a detail page, gives its HtmlText to the inherited TextToSpeach property,
 * and announces item once both are set.
 */
using ZenneRen.Models;

namespace ZenneRen.ViewModels
{
    public class EventDetailViewModel : GenericDetailViewModel
    {
        #region Properties
        public Event item { get; set; }
        #endregion

        #region Contructor
        public EventDetailViewModel(Event event_item)
        {
            item = event_item;
            TextToSpeach = event_item.HtmlText;

            OnPropertyChanged("item");
        }
        #endregion
    }
}
