/*
 * Contact page that sets the header to the translated "CONTATTI" title and the inherited view
 * model's section_id to 4.
 */
using ZenneRen.ViewModels;
using ZenneRen.Views.BaseViews;
using I18NPortable;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public class ContactUsPage : GenericPage
    {

        public ContactUsPage()
        {
            this.headerview.Title = "CONTATTI".Translate();
            this.viewModel.section_id = 4;
        }
    }
}
