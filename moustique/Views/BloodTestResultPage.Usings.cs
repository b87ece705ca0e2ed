using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Xamarin.Forms.Internals;
namespace moustique.Views {
	public partial class BloodTestResultPage : CustomContentPage {
	}
}
