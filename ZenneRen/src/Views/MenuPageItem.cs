namespace ZenneRen.Views
{
    /// <summary>
    /// An entry of the side menu: a page to open, or a separator.
    /// </summary>
    public class MenuPageItem : CustomButton
    {
        public bool isSeparator { get; set; }
    }
}
