/*
 * Builds the entries of a navigation menu and exposes them through a bindable list property on the
 * page itself. The constructor loads the markup, makes the page its own binding context, and fills
 * the list by calling loadMenu. loadMenu creates the entries with translated titles, icon file
 * names and a target page type, plus blank separator entries that split them into groups. It then
 * replaces the whole list, so bindings pick up the new contents.
 */
using System.Collections.Generic;
using I18NPortable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Backing field for ListOfMenuItem; it stays null until loadMenu runs in the constructor.
        /// </summary>
        private List<MenuPageItem> _listOfMenuItem;
        public List<MenuPageItem> ListOfMenuItem
        {
            get { return _listOfMenuItem; }
            set
            {
                _listOfMenuItem = value;
                // Raising the change event on every set lets bindings to ListOfMenuItem re-read it
                // whenever the list object is swapped.
                OnPropertyChanged(nameof(ListOfMenuItem));
            }
        }
        public MenuPage()
        {
            InitializeComponent();
            // Pointing the binding context at the page itself makes bindings in its markup resolve
            // against properties such as ListOfMenuItem.
            BindingContext = this;
            // The title is a single space rather than empty, so it holds a non-empty string while
            // showing no visible text.
            Title = " ";
            loadMenu();
        }

        /// <summary>
        /// Rebuilds every entry on each call, so Translate runs again and the titles follow the
        /// language active at call time.
        /// </summary>
        public void loadMenu()
        {
            // The 15 entries are 11 destinations and 4 separators, in the order Home | tour,
            // itineraries | events, eat and sleep, shopping, cruise | useful buttons | about,
            // contacts, privacy. Separator entries set only isSeparator, leaving Title, IconSource
            // and TargetType unset.
            System.Collections.ObjectModel.ObservableCollection<MenuPageItem> menuItems = new System.Collections.ObjectModel.ObservableCollection<MenuPageItem>
            {
                new MenuPageItem
                {
                    // The lookup key is the literal display text, so changing it here also changes
                    // which translation is found.
                    Title = "Home".Translate(),
                    IconSource = "IconsHome.png",
                    TargetType = typeof(HomePage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    isSeparator = true
                },
                new MenuPageItem
                {
                    Title = "INIZIA IL TOUR".Translate(),
                    IconSource = "IconsTour.png",
                    TargetType = typeof(TripAllPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    Title = "ITINERARI".Translate(),
                    IconSource = "all_travel.png",
                    TargetType = typeof(ItinerariPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    isSeparator = true
                },
                new MenuPageItem
                {
                    Title = "EVENTI".Translate(),
                    IconSource = "Iconseventi.png",
                    TargetType = typeof(EventPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    Title = "MANGIARE E DORMIRE".Translate(),
                    IconSource = "IconsScopri.png",
                    TargetType = typeof(ScopriDormireMangiarePage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    Title = "SHOPPING".Translate(),
                    IconSource = "IconsScopri.png",
                    TargetType = typeof(ScopriShoppingPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    Title = "PRENOTA LA CROCIERA".Translate(),
                    IconSource = "bottoninavigazione.png",
                    TargetType = typeof(ScopriBattelloPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    isSeparator = true
                },
                new MenuPageItem
                {
                    Title = "BOTTONI UTILI".Translate(),
                    IconSource = "IconsBottoni.png",
                    TargetType = typeof(ButtonsPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    isSeparator = true
                },
                new MenuPageItem
                {
                    Title = "ABOUT US".Translate(),
                    IconSource = "IconsAboutUs.png",
                    TargetType = typeof(AboutUsPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    Title = "CONTATTI".Translate(),
                    IconSource = "IconsContatti.png",
                    TargetType = typeof(ContactUsPage),
                    isSeparator = false
                },
                new MenuPageItem
                {
                    Title = "PRIVACY".Translate(),
                    IconSource = "Iconsprivacy.png",
                    TargetType = typeof(PrivacyPage),
                    isSeparator = false
                },
            };

            // Assigning a new List instance goes through the setter, because a List raises no
            // collection events when it is edited in place.
            ListOfMenuItem = new List<MenuPageItem>(menuItems);
            OnPropertyChanged(nameof(ListOfMenuItem));
        }
    }
}
