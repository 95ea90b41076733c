/*
 * Shared colour values for the app's UI, held as mutable static fields so any code can read or
 * change them.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using I18NPortable;

namespace ZenneRen
{
    public class CustomSettings
    {
        public static Color ButtonBg = Color.White;
        public static Color ButtonText = Color.White;
        
        public static Color Text_light = Color.White;
        public static Color Text = Color.White;
        public static Color Blue = Color.FromHex("#0E1B52");
        public static Color Background = Color.White;
    }
}
