/*
 * Generic content page for the about section, with a translated header and section id 2.
 */
using I18NPortable;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;

namespace ZenneRen.Views
{
    public class AboutUsPage : GenericPage
    {
        public AboutUsPage()
        {
            headerview.Title = "ABOUT US".Translate();
            viewModel.section_id = 2;
        }
    }
}
