using Prism.Navigation;
using Prism.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using OxyPlot.Xamarin.Forms;

namespace moustique.Views
{
	[XamlFilePath("Views/MedicalCheckResultPage.xaml")]
	public partial class MedicalCheckResultPage : CustomContentPage
	{
	}
}
