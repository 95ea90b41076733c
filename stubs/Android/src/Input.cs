// Stand-in of the user's hand on the device: each line of input is one action, done on the main
// thread as the platform delivers a touch, and done once the app is idle again.
//   tap TEXT           taps what the screen shows as TEXT: a list row, a button [TEXT], a map pin
//                      @TEXT, an image <TEXT>, a label, a switch (off) or (on)
//   type TEXT = VALUE  gives VALUE to the entry that shows TEXT (its placeholder or its text)
//   back               the device's back button
//   geo LAT,LON        moves the device to that position, as an emulator's geo fix does
//   resume             the user leaves the app and comes back
// A line waits up to 5 s for what it names; when nothing on screen shows it, it prints so.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Maps;

namespace Xamarin.Forms.Platform.Android
{
    public static partial class Screen
    {
        public static async Task Input(string line)
        {
            await Looper.MainLooper.Run(() => Act(line.Trim()));
            await Idle();
        }

        /// <summary>
        /// Completes once the main thread has run empty and no async void method started on it is
        /// still running, or after 5 s.
        /// </summary>
        public static async Task Idle()
        {
            await Looper.MainLooper.WhenIdle();
            for (var i = 0; i < 250 && Looper.MainLooper.HasPendingOperations; i++)
            {
                await Task.Delay(20);
                await Looper.MainLooper.WhenIdle();
            }
        }

        static async Task Act(string line)
        {
            var verb = line.Split(' ')[0];
            var text = line.Substring(verb.Length).Trim();
            switch (verb)
            {
                case "tap":
                    await Until(line, () => Tap(text));
                    break;
                case "type":
                    var parts = text.Split(new[] { '=' }, 2);
                    await Until(line, () => Type(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : ""));
                    break;
                case "back":
                    Back();
                    break;
                case "geo":
                    var position = text.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                    Xamarin.Essentials.Geolocation.DeviceLocation = new Xamarin.Essentials.Location(position[0], position[1]);
                    break;
                case "resume":
                    global::Android.App.Activity.Foreground.LeaveAndReturn();
                    break;
                case "":
                    break;
                default:
                    Out.WriteLine("?? not an action: " + line);
                    break;
            }
        }

        static async Task Until(string line, Func<bool> action)
        {
            for (var i = 0; i < 250; i++)
            {
                if (action())
                    return;
                await Task.Delay(20);
            }
            Out.WriteLine("?? nothing on screen for: " + line);
        }

        /// <summary>
        /// The pages a touch reaches, top first: popups, the modal page, the menu while it is open,
        /// the detail page.
        /// </summary>
        static IEnumerable<Page> Layers()
        {
            var pages = shown.Where(IsLeaf).Except(Overlays).ToList();
            var menus = pages.Where(page => page.Parent is MasterDetailPage menu && menu.Master == page).ToList();
            return Overlays.AsEnumerable().Reverse()
                .Concat(menus.Where(page => ((MasterDetailPage)page.Parent).IsPresented))
                .Concat(pages.Except(menus));
        }

        static bool Shows(string printed, string text) =>
            printed != null && new[] { text, "[" + text + "]", "<" + text + ">", "@" + text }.Contains(printed);

        static bool Tap(string text)
        {
            foreach (var element in Layers().SelectMany(Shown))
            {
                if (element is ListView list)
                {
                    var rows = Rows(list);
                    var row = rows.FirstOrDefault(cell => Texts(cell).Any(part => Shows(part, text)));
                    if (row == null)
                        continue;
                    list.NotifyRowTapped(rows.IndexOf(row), row);
                    return true;
                }
                var pin = (element as Map)?.Pins.FirstOrDefault(p => Shows("@" + p.Label, text));
                if (pin != null)
                    pin.SendMarkerClick();
                else if (element is Map || !Shows(Printed(element), text))
                    continue;
                else if (element is Button button)
                    ((IButtonController)button).SendClicked();
                else if (element is Switch toggle)
                    toggle.IsToggled = !toggle.IsToggled;
                else
                    SendTap(element);
                return true;
            }
            return false;
        }

        /// <summary>
        /// An element that doesn't handle the tap passes it to the nearest parent with a tap gesture.
        /// </summary>
        static void SendTap(Element element)
        {
            for (var view = element as View; view != null; view = view.Parent as View)
            {
                var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                taps.ForEach(tap => tap.SendTapped(view));
                if (taps.Count > 0)
                    return;
            }
        }

        static bool Type(string text, string value)
        {
            var entry = Layers().SelectMany(Shown).OfType<Entry>().FirstOrDefault(e => Shows(Printed(e), text));
            if (entry != null)
                entry.Text = value;
            return entry != null;
        }

        /// <summary>
        /// The back button closes the top popup, else Xamarin.Forms takes it: the modal page, the
        /// open menu, or the detail's navigation stack.
        /// </summary>
        static void Back()
        {
            var main = application.MainPage;
            var modals = main.Navigation.ModalStack;
            if (Overlays.Count > 0)
                Overlays.Last().SendBackButtonPressed();
            else if (modals.Count > 0)
                modals.Last().SendBackButtonPressed();
            else if (main is MasterDetailPage menu && menu.IsPresented)
                menu.IsPresented = false;
            else
                main.SendBackButtonPressed();
        }
    }
}
