/*
 * Fetches the Buttons list from the backend's api/button/ endpoint through Rest.Get and returns it
 * as an observable collection; the view model keeps no state of its own.
 */
using ZenneRen.Models;
using Lannolio.Network;
using Lannolio.ViewModels;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace ZenneRen.ViewModels
{
    public class ButtonsViewModel : BaseViewModel
    {
        #region Contructor
        public ButtonsViewModel()
        {
        }
        #endregion

        #region Backend
        public async Task<ObservableCollection<Buttons>> LoadItems()
        {
            return await Rest.Get<ObservableCollection<Buttons>>("api/button/", true, true);
        }
        #endregion
    }
}
