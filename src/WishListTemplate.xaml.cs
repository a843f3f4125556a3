/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace draritra
{
    public partial class WishListTemplate : ContentView
    {
        public WishListTemplate()
        {
            // Builds the XAML-declared content into this view.
            InitializeComponent();
        }
    }
}
