/*
 * Shows the cart count, binds the page to a VoucherViewModel, reloads its data each time the page
 * appears, and sends hardware back to a new home page root.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {
        VoucherViewModel vm;
        public PaymentPage()
        {
            InitializeComponent();

            // Set only here, so the count isn't refreshed when returning from the cart page.
            CartCount.Text = App.myCartList.Count.ToString();
            BindingContext = vm = new VoucherViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including after popping back from the cart.
            vm.OnLoadDataCommand.Execute(null);
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            // Returning true marks the press as handled, so the default pop doesn't also happen.
            return true;
        }

        async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }
    }
}
