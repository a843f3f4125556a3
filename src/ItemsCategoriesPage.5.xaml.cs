using Xamarin.Essentials;
using Xamarin.Forms;

namespace draritra
{
    public partial class ItemsCategoriesPage : ContentPage
    {
        public ItemsCategoriesPage ()
		{
			// Loads the XAML layout; named page elements are null before this call.
			InitializeComponent ();
		}
	}

}
