using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPage : ContentPage
	{
		/// <summary>
		/// Bindings such as IsBusy and ClientPoints need a BindingContext set elsewhere.
		/// </summary>
		public PaymentPage()
		{
			InitializeComponent();
		}
	}
}
