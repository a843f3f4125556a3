using PropertyChanged;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CartListPage : ContentPage
	{
	}
}
