using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Lannolio.ViewModels
{
    public abstract class ItemsBaseViewModel<T> : BaseViewModel
    {
        ObservableCollection<T> items = new ObservableCollection<T>();

        public ObservableCollection<T> Items
        {
            get { return items; }
            set { items = value; OnPropertyChanged("Items"); }
        }

        public Command LoadItemsCommand { get; }

        protected ItemsBaseViewModel()
        {
            LoadItemsCommand = new Command(Load);
        }

        public abstract Task<ObservableCollection<T>> LoadItems();

        /// <summary>
        /// Replaces Items with what LoadItems returns; a call while loading is ignored.
        /// </summary>
        public async void Load()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                Items = await LoadItems() ?? new ObservableCollection<T>();
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
