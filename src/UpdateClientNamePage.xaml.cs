/*
 * Loads the page's compiled XAML layout and sets a ChangeNameViewModel, given the page's
 * navigation, as its binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateClientNamePage : ContentPage
    {
        public UpdateClientNamePage()
        {
            InitializeComponent();
            // The view model receives this page's Navigation, and child elements inherit it as
            // their binding context.
            BindingContext = new ChangeNameViewModel(Navigation);
        }
    }
}
