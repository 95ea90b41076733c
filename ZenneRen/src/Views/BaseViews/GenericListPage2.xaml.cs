/*
 * Code-behind for a XAML page whose constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZenneRen.Views.BaseViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericListPage2 : ContentPage
    {
        public GenericListPage2()
        {
            // Builds the controls declared in XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
