// Stand-in of what the Xamarin.Forms Android platform draws on the device's screen, headless:
// the pages on view are made platform-enabled and sent Appearing and Disappearing as they change,
// and each is printed (its type and the texts it shows, images by their source) when it appears or
// its texts change. As the platform does, the registered renderer of each view, page and list cell
// on view is built, once per element. Alerts are printed and answered with their cancel button;
// opened URIs are printed and kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static partial class Screen
    {
        public static TextWriter Out = Console.Out;
        public static readonly List<Uri> OpenedUris = new List<Uri>();
        public static readonly List<AlertArguments> Alerts = new List<AlertArguments>();
        /// <summary>
        /// Pages drawn above the application's pages, as popups are.
        /// </summary>
        public static readonly List<Page> Overlays = new List<Page>();

        static Application application;
        static List<Page> shown = new List<Page>();
        static readonly Dictionary<Page, string> printed = new Dictionary<Page, string>();
        static readonly ConditionalWeakTable<Element, object> renderers = new ConditionalWeakTable<Element, object>();
        static bool initialized;

        internal static void Init()
        {
            if (initialized)
                return;
            initialized = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Screen), Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert);
                Out.WriteLine("!! " + string.Join(" | ", new[] { alert.Title, alert.Message, alert.Accept, alert.Cancel }.Where(s => s != null)));
                alert.SetResult(false);
            });
            Looper.MainLooper.AddIdleHandler(Refresh);
        }

        /// <summary>
        /// Shows the application's pages from now on, in place of any shown before.
        /// </summary>
        public static void Show(Application app)
        {
            application = app;
            Overlays.Clear();
            Refresh();
        }

        internal static void Open(Uri uri)
        {
            OpenedUris.Add(uri);
            Out.WriteLine(">> open " + uri);
        }

        public static IReadOnlyList<Page> Pages => shown;

        /// <summary>
        /// What the screen shows now, page by page.
        /// </summary>
        public static string Text => string.Concat(shown.Where(IsLeaf).Select(Render));

        static void Refresh()
        {
            var now = new List<Page>();
            if (application?.MainPage != null)
            {
                var modals = application.MainPage.Navigation.ModalStack;
                Collect(modals.Count > 0 ? modals[modals.Count - 1] : application.MainPage, now);
            }
            Overlays.ForEach(page => Collect(page, now));

            foreach (var page in shown.Except(now).Reverse())
            {
                printed.Remove(page);
                page.SendDisappearing();
            }
            var appearing = now.Except(shown).ToList();
            shown = now;
            foreach (var page in appearing)
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            var views = now.Where(IsLeaf).SelectMany(Shown).SelectMany(e => e is ListView list ? new[] { e }.Concat(Rows(list).SelectMany(Shown)) : new[] { e });
            foreach (var element in now.Concat(views))
                renderers.GetValue(element, BuildRenderer);
            foreach (var page in now.Where(IsLeaf))
            {
                var text = Render(page);
                if (!printed.TryGetValue(page, out var before) || before != text)
                    Out.Write(text);
                printed[page] = text;
            }
        }

        static object BuildRenderer(Element element)
        {
            var context = global::Android.App.Application.Context;
            if (Registrar.Registered.GetHandlerType(element.GetType()) == null)
                return null;
            if (element is Cell cell)
            {
                var cellRenderer = Registrar.Registered.GetHandler<ViewCellRenderer>(cell.GetType());
                cellRenderer.GetCell(cell, null, new global::Android.Widget.ListView(context), context);
                return cellRenderer;
            }
            var renderer = Platform.CreateRendererWithContext((VisualElement)element, context);
            Platform.SetRenderer((VisualElement)element, renderer);
            return renderer;
        }

        static void Collect(Page page, List<Page> pages)
        {
            if (page == null)
                return;
            pages.Add(page);
            switch (page)
            {
                case MasterDetailPage masterDetail:
                    Collect(masterDetail.Master, pages);
                    Collect(masterDetail.Detail, pages);
                    break;
                case FlyoutPage flyout:
                    Collect(flyout.Flyout, pages);
                    Collect(flyout.Detail, pages);
                    break;
                case NavigationPage navigation:
                    Collect(navigation.CurrentPage, pages);
                    break;
                case MultiPage<Page> multi:
                    Collect(multi.CurrentPage, pages);
                    break;
            }
        }

        static bool IsLeaf(Page page) => !(page is MasterDetailPage || page is FlyoutPage || page is NavigationPage || page is MultiPage<Page>);

        static string Render(Page page)
        {
            var text = new StringBuilder("== " + page.GetType().FullName + "\n");
            foreach (var line in Texts(page))
                text.Append("  ").Append(line).Append('\n');
            return text.ToString();
        }

        /// <summary>
        /// The texts an element shows, in order; each item of a list is one line.
        /// </summary>
        static IEnumerable<string> Texts(Element element)
        {
            foreach (var shown in Shown(element))
            {
                var own = Printed(shown);
                if (own != null)
                    yield return own;
                if (shown is ListView list)
                    foreach (var cell in Rows(list))
                        yield return ("- " + string.Join(" | ", Texts(cell))).TrimEnd();
            }
        }

        /// <summary>
        /// The visible elements under an element, in the order they print; a list comes after its
        /// header, without its rows.
        /// </summary>
        static IEnumerable<Element> Shown(Element element)
        {
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity == 0))
                yield break;
            if (!(element is ListView))
                yield return element;
            var children = element is ListView list ? new[] { list.Header as Element } : element is ViewCell cell ? new[] { cell.View } : element.LogicalChildren.ToArray();
            foreach (var child in children.Where(c => c != null))
                foreach (var shown in Shown(child))
                    yield return shown;
            if (element is ListView)
                yield return element;
        }

        static IList<Cell> Rows(ListView list) => ((ITemplatedItemsView<Cell>)list).TemplatedItems.ToList();

        static string Printed(Element element)
        {
            var own = TextOf(element);
            return string.IsNullOrWhiteSpace(own) ? null : Regex.Replace(own.Trim(), "\\s+", " ");
        }

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label: return label.FormattedText?.ToString() ?? label.Text;
                case Button button: return "[" + button.Text + "]";
                case Entry entry: return "[" + (string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text) + "]";
                case Editor editor: return "[" + editor.Text + "]";
                case Picker picker: return "[" + (picker.SelectedItem ?? picker.Title) + " v]";
                case DatePicker date: return "[" + date.Date.ToString(date.Format) + "]";
                case Image image:
                    var picture = (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri?.OriginalString;
                    return picture == null ? null : "<" + picture + ">";
                case Switch toggle: return toggle.IsToggled ? "(on)" : "(off)";
                case TextCell cell: return cell.Text + " " + cell.Detail;
                case WebView web:
                    var source = web.Source as HtmlWebViewSource;
                    return source != null ? Regex.Replace(source.Html ?? "", "<.*?>", " ") : (web.Source as UrlWebViewSource)?.Url;
                default: return element.GetType().GetProperty("ScreenText")?.GetValue(element) as string;
            }
        }
    }
}
