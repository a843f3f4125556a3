/*
 * Binds the page to a new OurCustomerViewModel, sends the back button to a fresh home page set as
 * root, and pushes search or cart pages onto the current navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OurCustomerPage : ContentPage
    {
        public OurCustomerPage()
        {
            try
            {
                InitializeComponent();

                BindingContext = new OurCustomerViewModel();
            }
            catch (Exception ex)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            // The home page becomes the new root instead of popping back through history.
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));

            // Returning true marks the back press as handled, which stops the default pop.
            return true;
        }

        private async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }

        private async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }
    }
}
