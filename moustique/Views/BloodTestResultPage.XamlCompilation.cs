using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OxyPlot;
using System.Collections.Generic;
using oxyPlotList = System.Collections.Generic.List<System.Collections.Generic.List<OxyPlot.DataPoint>>;
using axisLimit = System.Collections.Generic.List<double>;
using moustique.Contracts.DataContracts;


namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BloodTestResultPage : CustomContentPage
    {
    }
}
