/*
 * Sets up the shared generic page for privacy, with a translated header title and section id 1 on
 * its view model.
 */
using ZenneRen.Views.BaseViews;
using Translator = I18NPortable.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views
{
    public class PrivacyPage : GenericPage
    {
        public PrivacyPage()
        {
            this.headerview.Title = Translator.Translate("PRIVACY");
            this.headerview.WithBackButton = false;

            this.viewModel.section_id = 1;

        }
        /// <summary>
        /// Works like the parameterless constructor, except the caller chooses whether a back
        /// button is shown; the parameterless one hides it.
        /// </summary>
        public PrivacyPage(bool with_back_button)
        {
            this.headerview.Title = Translator.Translate("PRIVACY");
            this.headerview.WithBackButton = with_back_button;

            this.viewModel.section_id = 1;
        }
    }
}
