/*
 * Page that builds its compiled XAML layout, then binds it to a RateProductViewModel created from
 * this page's Navigation and the given id.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewProductPage : ContentPage
    {
        public ReviewProductPage(int Id)
        {
            InitializeComponent();

            this.BindingContext = new RateProductViewModel(Navigation, Id);
        }
    }
}
