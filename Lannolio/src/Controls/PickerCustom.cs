/*
 * Picker subclass with no added members; FormCreator builds single-choice inputs from it.
 */
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class PickerCustom:Picker
    {
        public PickerCustom():base()
        {
        }
    }
}
