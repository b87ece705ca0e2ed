/*
 * A plot view that requests its full width and a height of 0.6 times that width, ignoring the
 * height constraint; for example, width 400 gives height 240.
 */
namespace moustique
{
    public class CustomPlotView: OxyPlot.Xamarin.Forms.PlotView
    {
        public CustomPlotView()
        {
        }

        protected override Xamarin.Forms.SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {

            return new Xamarin.Forms.SizeRequest(new Xamarin.Forms.Size(widthConstraint, widthConstraint * 0.6));
        }
    }
}
