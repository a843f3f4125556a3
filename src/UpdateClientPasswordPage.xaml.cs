/*
 * Loads the password-change page's compiled XAML, then binds it to a view model built with this
 * page's Navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateClientPasswordPage : ContentPage
    {
        public UpdateClientPasswordPage()
        {
            InitializeComponent();
            BindingContext = new ChangePasswordViewModel(Navigation);
        }
    }
}
