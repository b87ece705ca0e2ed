using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalCheckResultPage : CustomContentPage
    {
    }
}
