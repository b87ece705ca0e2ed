using Prism.Navigation;
using Prism.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OxyPlot.Xamarin.Forms;

namespace moustique.Views
{
	public partial class MedicalCheckResultPage : CustomContentPage
	{
	}
}
