namespace Lannolio.Controls
{
    public interface IDetachedView
    {
        void AddView(string text);
        void RemoveView();
        void UpdateText(string text);
    }

    public interface IToast
    {
        void ShowToast(string text);
        void ShowToastDeterminate(string text, float percentage);
        void DismissToastDeterminate();
    }

    public delegate bool FormRuleIsValid(string value);
    public delegate string DinamicValue();
    public delegate void FormAction(string value);
    /// <summary>
    /// Given the chosen key, returns the index of the section to show.
    /// </summary>
    public delegate int FormRuleActivateSection(string key);

    public enum FormItemType
    {
        Label,
        SingleChoice,
        Date,
        Text,
        TextLarge
    }
}
