/*
 * Plain data holder for one button: title, icon source, target type, and its grid row and column.
 */
using System;

namespace ZenneRen.Views
{
    public class CustomButton
    {
        public CustomButton()
        {
        }

        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }
        public int row { get; set; }
        public int col { get; set; }
    }
}
