using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanQRPage : ContentPage
    {
        public ScanQRPage(string invoceCode)
        {
            InitializeComponent();
            // The view model receives this page's Navigation and the invoice code passed in.
            BindingContext = new QRCodeViewModel(Navigation, invoceCode);
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            // Returning true marks the back press as handled, so opening the home page as root
            // stands in for the usual pop.
            return true;
        }
    }
}
