/*
 * Defines a BoxView subclass with extra stroke color, fill color, line width and radius settings,
 * each stored as a plain property.
 */
using Xamarin.Forms;

namespace moustique.Helper
{
    public class ExBoxView : BoxView
    {
        public ExBoxView()
            : base()
        {

        }

        public Color StrokeColor { get; set; }

        public Color FillColor { get; set; }

        public int LineWidth { get; set; }

        public float Radius { get; set; }
    }
}
