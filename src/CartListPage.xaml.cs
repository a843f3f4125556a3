/*
 * Shows the cart through a view model bound each time the page appears, and pushes product detail,
 * search or shipping-data pages onto the navigation stack in response to selection and taps.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartListPage : ContentPage
    {
        public CartListPage()
        {
            InitializeComponent();
        }

        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selected row is an OrderItem, and the detail page receives the product it wraps.
            var productDetailPage = new ProductDetailPage((((ListView)sender).SelectedItem as OrderItem).Item);
            await Navigation.PushAsync(productDetailPage);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A fresh view model replaces the binding context on every appearance, including
            // returns from pages pushed here.
            this.BindingContext = new CartListViewModel(Navigation);

        }

        private async void SearchTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }

        private async void AddOrderButton_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new OrderShippingDataPage());

        }
    }
}
