/*
 * Label subclass with a public MaxLines field that defaults to 10000.
 */
using Xamarin.Forms;

namespace moustique.Helper
{
    public class ExLabel : Label
    {

        public int MaxLines = 10000;

        public ExLabel()
        {
        }
    }
}
