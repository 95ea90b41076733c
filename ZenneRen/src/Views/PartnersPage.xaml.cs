/*
 * Sets up the shared generic page for partners, with a translated header title and section id 3 on
 * its view model.
 */
using ZenneRen.Views.BaseViews;
using Translator = I18NPortable.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public class PartnersPage : GenericPage
    {
        public PartnersPage()
        {
            this.headerview.Title = Translator.Translate("PARTNERS");
            this.viewModel.section_id = 3;

        }

    }
}
