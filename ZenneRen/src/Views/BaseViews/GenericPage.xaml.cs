/*
 * Code-behind for a XAML page that builds its controls first, then creates a GenericViewModel and
 * uses it as both the public viewModel field and the binding context.
 */
using ZenneRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views.BaseViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericPage : ContentPage
    {
        public GenericViewModel viewModel;

        public GenericPage()
        {
            InitializeComponent ();
            BindingContext = viewModel = new GenericViewModel();
        }

        void ItemChanged()
        {
          
        }
    }
}
