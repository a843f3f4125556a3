/*
 * Code-behind for a Xamarin.Forms page that binds a VoucherViewModel, built from the passed
 * voucher list and this page's Navigation, and opens the cart when its tap gesture fires.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemVoucherPage : ContentPage
    {
        public RedeemVoucherPage(List<Voucher> Vouchers)
        {
            InitializeComponent();
            BindingContext = new VoucherViewModel(Navigation, Vouchers);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each tap builds a fresh CartListPage and pushes it onto this page's navigation
            // stack.
            await Navigation.PushAsync(new CartListPage());
        }
    }
}
