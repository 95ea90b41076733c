// Replacement for the Rg.Plugins.Popup package, which the registry does not serve: the members
// the app calls. PopupNavigation.Instance keeps the stack of popups, and the platform (the
// Android stand-in's screen) shows each pushed popup above the app's pages; the back button closes it.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// The device's back button closes the popup on top.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Services.PopupNavigation.Instance.PopAsync();
            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            Screen.Overlays.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            var page = stack[stack.Count - 1];
            stack.Remove(page);
            Screen.Overlays.Remove(page);
            return Task.CompletedTask;
        }
    }
}
