/*
 * ViewCell subclass with no added members; it only provides a distinct type.
 */
using Xamarin.Forms;

namespace moustique.Helper
{
    public class ExViewCell : ViewCell
    {
        public ExViewCell() : base()
        {
        }
    }
}
