using System;
using Xamarin.Forms;

namespace Lannolio.Views
{
    /// <summary>
    /// Shows a file, local or remote; the renderer sets FileViewReloadView and is told when File
    /// changes.
    /// </summary>
    public class FileView : View
    {
        public static readonly BindableProperty FileProperty = BindableProperty.Create("File", typeof(string), typeof(FileView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FileView)bindable).FileViewReloadView?.Invoke((string)newValue));

        public string File
        {
            get { return (string)GetValue(FileProperty); }
            set { SetValue(FileProperty, value); }
        }

        public Action<string> FileViewReloadView;
    }
}
