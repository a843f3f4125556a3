/*
 * Binds a view model built from the given vouchers and this page's navigation, refreshes the cart
 * count label whenever the page appears, and pushes the cart page when the cart is tapped.
 */
namespace draritra {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class MyVoucherPage : ContentPage {
        
        public MyVoucherPage(System.Collections.Generic.List<ClientVoucher> clientVouchers) {
            this.InitializeComponent();
            this.BindingContext = new VoucherViewModel(this.Navigation, clientVouchers);
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            // Runs on every appearance, not only the first, so the count is reread after returning
            // from other pages.
            this.CartCount.Text = App.myCartList.Count.ToString();
        }
        
        private async void CartTapGestureRecognizer_Tapped(object sender, System.EventArgs e) {
            await this.Navigation.PushAsync(new CartListPage());
        }
    }
}
