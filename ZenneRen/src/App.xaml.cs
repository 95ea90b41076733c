/*
 * Sets up the app and handles its lifecycle: translations, the local database, shared settings and
 * the root page on construction, then crash reporting and push notification handlers on start. On
 * each resume it fetches event popups from the server and shows at most one popup at a time,
 * guarded by the PopupActive flag. When the popup closes, the chosen event opens on the root
 * page's navigation stack. UpdateGeofences downloads geofences into the database, reads the device
 * position on the main thread, and hands the nearest entries to AddPOIMonitoring, which replaces
 * every monitored region.
 */
using ZenneRen.Models;
using ZenneRen.Views;
using Lannolio.Data;
using I18NPortable;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.PushNotification;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Shiny;
using Shiny.Locations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace ZenneRen
{
    public partial class App : Lannolio.Appl
    {
        public const string POI_NOTIFICATION_RECEIVED = "POIItineraryNotificationReceived";
        /// <summary>
        /// Set just before the popup is pushed and cleared in its close delegate, so a resume while
        /// a popup is open does not fetch or stack a second one.
        /// </summary>
        bool PopupActive;
        public App()
        {
            InitializeComponent();
            // Missing translation keys show the "$" marker, and English is used when the device
            // locale has no translation.
            I18N.Current
                    .SetNotFoundSymbol("$")
                    .SetFallbackLocale("en")
                    .Init(GetType().GetTypeInfo().Assembly);

            // Must be assigned before CheckDatabaseUpdate and before UpdateGeofences, which casts
            // Current to AppDatabase and would throw on any other type.
            Lannolio.Data.Database.Current = new AppDatabase();

            Lannolio.Data.Database.Current.CheckDatabaseUpdate();
            PopupActive = false;

            Lannolio.Settings.Title = "Winter Glow";
            Lannolio.Settings.ImagesUrl = "https://lights.example/files/img/";
            // The doubled braces in the interpolated string yield a literal {0} placeholder in
            // RestUrl.
            Lannolio.Settings.RestUrl = $"https://lights.example/{{0}}";
            Lannolio.Settings.RestUrlBase = $"https://lights.example/";

            // Storing login_key here lets the Contains check in GetPopupEvent pass right after
            // construction.
            CrossSettings.Current.AddOrUpdateValue("login_key", "YOUR_LOGIN_KEY");
            MainPage = new MainPage();
        }
        public void InitCrossSettings()
        {
            // Clear removes every stored setting, including login_key, so GetPopupEvent skips its
            // fetch until the key is written again.
            CrossSettings.Current.Clear();
            // Takes the two-letter code of the UI culture, so "fr-FR" becomes "fr", and stores it
            // as init_language.
            I18N.Current.Locale = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            CrossSettings.Current.AddOrUpdateValue("init_language", I18N.Current.Locale);
            CustomSettings.Blue = Xamarin.Forms.Color.FromHex("4EA8CD");
            CustomSettings.ButtonBg = CustomSettings.Blue;
            CustomSettings.ButtonText = Color.White;
            CustomSettings.Text_light = Color.White;
            CustomSettings.Text = Color.Black;
            CustomSettings.Background = Color.White;
        }
        protected override void OnStart()
        {
            CrossPushNotification.Current.OnTokenRefresh += (s, p) => {
            };
            // Registers Analytics and Crashes with App Center using one secret string per
            // platform.
            AppCenter.Start("ios=YOUR_IOS_APP_SECRET;android=YOUR_ANDROID_APP_SECRET;", typeof(Analytics), typeof(Crashes));
            CrossPushNotification.Current.OnNotificationReceived += (s, p) => {
                try {
                    bool contiene = p.Data.ContainsKey("body");
                }
                catch(Exception ex) {
                }
            };
            CrossPushNotification.Current.OnNotificationOpened += (s, p) => {
                
            };
            CrossPushNotification.Current.OnNotificationDeleted += (s, p) => {
              
            };
        }
        protected override void OnSleep()
        {
            
        }
        protected override void OnResume()
        {
            // The server is checked for popups on every resume.
            GetPopupEvent();
        }
        public override void OnUnauthorized()
        {
        }
        public async void GetPopupEvent()
        {
            // Both conditions are needed: a stored login key and no popup already on screen.
            if (CrossSettings.Current.Contains("login_key") && !PopupActive)
            { 
                // The result is checked for null and for an empty list before a popup is built.
                var r = await Lannolio.Network.Rest.Get<System.Collections.ObjectModel.ObservableCollection<Models.Event>>("api/event_popup/", true, true);

                if (r != null)
                {
                    if (r.Count > 0)
                    {
                        if (r.Count > 0)
                        {
                            PopupActive = true;

                            var popupWindow = new EventPopupPage(r);
                            // With a selected item, the detail page goes onto the Detail stack if
                            // the root is exactly MainPage, or onto the root stack if it is a
                            // NavigationPage. Exact type matching means subclasses take neither
                            // branch. PopupActive is reset in every case.
                            popupWindow.ClosePopup = new EventPopupPage.EventPopupPageDelegate(delegate (ZenneRen.Models.Event item)
                            {
                                if (item != null)
                                {
                                    if (MainPage.GetType() == typeof(MainPage))
                                    {
                                        ((MainPage)MainPage).Detail.Navigation.PushAsync(new EventDetailPage(item));
                                    }
                                    else if (MainPage.GetType() == typeof(NavigationPage))
                                    {
                                        MainPage.Navigation.PushAsync(new EventDetailPage(item));
                                    }
                                
                                }
                                PopupActive = false;
                            });
                            await PopupNavigation.Instance.PushAsync(popupWindow);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when no fix is available, the feature is unsupported, permission is denied
        /// or any other exception occurs, so callers must null-check.
        /// </summary>
        public async Task<ZenneRen.Models.Position> GetCurrentLocation()
        {
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Medium);
                var location = await Geolocation.GetLocationAsync(request);

                if (location != null)
                {
                    System.Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}");
                    return new Models.Position { 
                        latitude = location.Latitude,
                        longitude = location.Longitude
                    };
                }
                else
                    return null;
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                return null;
            }
            catch (PermissionException pEx)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Declared async void, so callers cannot await it. Fetch and database errors are
        /// swallowed, and the location step still runs against whatever geofences are already
        /// stored.
        /// </summary>
        public async void UpdateGeofences()
        {
            try {
                var r = await Lannolio.Network.Rest.Get<List<Models.POI_geofence>>("api/poi_geofence/", true, true);
                ((AppDatabase)Lannolio.Data.Database.Current).UpdateGeofenceRegions(r);
            }catch(Exception ex) { }
           

            Device.BeginInvokeOnMainThread(async () => {
                Models.Position position = await (App.Current as App).GetCurrentLocation();
                if (position != null)
                {
                    // The position and the value 20 are passed to the database query, and its
                    // result becomes the full monitored set.
                    var nearest = ((AppDatabase)Lannolio.Data.Database.Current).GetNearestGeofence(position.latitude, position.longitude, 20);
                    AddPOIMonitoring(nearest);
                }
            });
        }
        /// <summary>
        /// Stops all existing monitoring first, so this call replaces the monitored regions rather
        /// than adding to them. Each region uses the POI id as its identifier, notifies only on
        /// entry, and stays active after firing.
        /// </summary>
        public static void AddPOIMonitoring(List<POI_geofence> to_add)
        {
            var gm = ShinyHost.Resolve<IGeofenceManager>();
            try
            {
                gm.StopAllMonitoring();
            }
            catch (Exception ex) { }

            foreach (POI_geofence poi in to_add)
            {
                gm.StartMonitoring(new GeofenceRegion(
                     identifier: poi.id.ToString(),
                     center: new Shiny.Position(poi.latitude, poi.longitude),
                     radius: Shiny.Distance.FromMeters(poi.radius))
                {
                    NotifyOnEntry = true,
                    NotifyOnExit = false,
                    SingleUse = false
                });
            }
        }
    }   
}
