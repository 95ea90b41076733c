using System;
using System.Text.RegularExpressions;
using Lannolio.Controls;
using Lannolio.Device;
using Lannolio.Network;
using Lannolio.Pages;
using Plugin.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lannolio
{
    public static class Helper
    {
        /// <summary>
        /// Drops the tags and leaves the entities encoded; null stays null.
        /// </summary>
        public static string HtmlStripTags(string html)
        {
            return html == null ? null : Regex.Replace(html, "<.*?>", string.Empty);
        }

        public static string ReplaceFirstOccurrence(string source, string find, string replace)
        {
            int place = source.IndexOf(find, StringComparison.Ordinal);
            return place < 0 ? source : source.Remove(place, find.Length).Insert(place, replace);
        }

        public static string GetLocalPath(string filename)
        {
            return DependencyService.Get<IGetLocalPath>().GetLocalPath(filename);
        }

        /// <summary>
        /// The current time as Unix seconds, the form TimeToDateTime reads back.
        /// </summary>
        public static string Time()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        }

        public static DateTime TimeToDateTime(string time)
        {
            return string.IsNullOrEmpty(time) ? DateTime.MinValue : DateTimeOffset.FromUnixTimeSeconds(long.Parse(time)).LocalDateTime;
        }

        public static string DeviceIdentifier()
        {
            return DependencyService.Get<IDeviceInformations>().Identifier();
        }

        public static bool CheckConnectivity()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        public static bool CheckConnectivityAndInformUser()
        {
            if (CheckConnectivity())
                return true;
            DependencyService.Get<IToast>()?.ShowToast("Nessuna connessione a internet");
            return false;
        }

        public static void ShowConnectivityProblemPage()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushModalAsync(new ConnectivityProblemPage()));
        }

        /// <summary>
        /// Forgets the stored key, so the next request is built without it, and tells the app.
        /// </summary>
        public static void Logout()
        {
            CrossSettings.Current.Remove("login_key");
            Rest.ResetHttpClient();
            (Application.Current as Appl)?.OnUnauthorized();
        }

        public static string FirstCharToUpper(string input)
        {
            return string.IsNullOrEmpty(input) ? input : char.ToUpper(input[0]) + input.Substring(1);
        }
    }
}
