/*
 * Page that loads its compiled XAML, then binds it to a view model given the page's navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PriceMatchPage : ContentPage
	{
		public PriceMatchPage ()
		{
			InitializeComponent ();
            BindingContext = new PriceMatchViewModel(this.Navigation);
		}
	}
}
