/*
 * Wraps one point of interest for its detail page and copies its borghi flag and HTML text into
 * the base detail properties.
 */
using Lannolio.ViewModels;
using ZenneRen.Models;
using Plugin.Settings;
using ZenneRen.Services;
using Xamarin.Forms;

namespace ZenneRen.ViewModels
{
    public class POIDetailViewModel : GenericDetailViewModel
    {
        public POI item { get; set; }
        public POIDetailViewModel(POI _item)
        {
            item = _item;
            viewBorghiButton = item.has_borghi;
            TextToSpeach = _item.HtmlText;
            OnPropertyChanged("item");
        }
    }
}
