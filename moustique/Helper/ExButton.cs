/*
 * Button subclass with no added members; it only provides a distinct type.
 */
using Xamarin.Forms;

namespace moustique.Helper
{
    public class ExButton : Button
    {
        public ExButton() : base() { }
    }
}
