using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            // Builds the XAML-declared view; named elements stay null until this runs.
            InitializeComponent();
            // The four fields, the error message and the send command bind to this view model.
            BindingContext = new ContactUsViewModel();
        }
    }
}
