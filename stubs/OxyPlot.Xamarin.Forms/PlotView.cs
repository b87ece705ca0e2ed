// Stand-in for OxyPlot.Xamarin.Forms' PlotView: a Xamarin.Forms View holding a bindable PlotModel.
// It draws nothing; the Device stand-in reads the model's series to show a plot as text.
using Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : View
    {
        public static readonly BindableProperty ModelProperty =
            BindableProperty.Create(nameof(Model), typeof(PlotModel), typeof(PlotView));

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
    }
}
