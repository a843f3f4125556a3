/*
 * Code-behind for a reusable view whose layout comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class OrdersCardTemplate : ContentView
    {
		public OrdersCardTemplate ()
		{
			// Builds the XAML-declared elements; named elements stay unset until this runs.
			InitializeComponent ();
		}
    }
}
