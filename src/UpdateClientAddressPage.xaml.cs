/*
 * Loads a compiled XAML page and binds it to an address-changing view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateClientAddressPage : ContentPage
    {
        public UpdateClientAddressPage()
        {
            InitializeComponent();
            // The view model receives this page's navigation stack so it can drive page
            // navigation.
            this.BindingContext = new ChangeAddressViewModel(this.Navigation);
        }
    }
}
