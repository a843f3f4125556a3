/*
 * Code-behind that builds a reusable Xamarin.Forms view from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace draritra
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class OurCustomersItemTemplate : ContentView
	{
		public OurCustomersItemTemplate () {	InitializeComponent (); }
	}
}
