using Xamarin.Forms;

namespace ZenneRen.Views
{
    /// <summary>
    /// Picks the menu's template: MenuSeparator for separators, MenuItem for the others.
    /// </summary>
    public class MenuDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MenuItem { get; set; }
        public DataTemplate MenuSeparator { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return ((MenuPageItem)item).isSeparator ? MenuSeparator : MenuItem;
        }
    }
}
