/*
 * Holds one detail item of title, text, link and image strings and exposes it through a view
 * model. The view model raises a change notification for "item" whenever the item is replaced.
 */
using Lannolio.ViewModels;

namespace ZenneRen.ViewModels
{
    public class BasicDetailObject
    {
        #region properties
        public string title { get; set; }
        public string text { get; set; }
        public string link { get; set; }
        public string image { get; set; }
        private string translations;

        public string HtmlText
        {
            get
            {
                // Placeholder {0} receives text, and {1} receives the font name Helvetica, which
                // is set in the span's inline style.
                return string.Format("<span id='content' style=\"font-family: '{1}';\">{0}</span>",
                                      text,
                                      "Helvetica");
            }
        }
        #endregion
    }

    public class BasicDetailViewModel : BaseViewModel
    {
        #region properties
        BasicDetailObject _item;
        public BasicDetailObject item
        {
            get { return _item; }
            set
            {
                _item = value;
                // Bound views re-read item only after this notification.
                OnPropertyChanged("item");
            }
        }
        #endregion
    }
}
