namespace moustique.Views
{
	using System.Runtime.CompilerServices;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	
	public partial class MedicalCheckResultPage : CustomContentPage {
	}
}
