/*
 * An Editor subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class CustomEditor : Editor
    {
        public CustomEditor()
        {
        }
    }
}
