/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its paired XAML.
 */
using ZenneRen.Templates;
using Lannolio.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views.BaseViews
{
    public partial class GenericListPage : ContentPage
    {
        public GenericListPage()
        {
            // Builds the XAML-declared elements, so run it before touching any named control.
            InitializeComponent();
        }
    }
}
