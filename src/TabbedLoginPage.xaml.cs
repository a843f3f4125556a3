using System;
using Xamarin.Forms;

namespace draritra
{
    public partial class TabbedLoginPage : ContentPage
    {
        public TabbedLoginPage()
        {
            InitializeComponent();
            // Without a client, the view model takes a boolean flag instead.
            BindingContext = new LoginViewModel(Navigation, true);
        }

        public TabbedLoginPage(Client client)
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(Navigation, client);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Shows the code picked on SearchCountryPage, which the login and sign-up numbers take.
            phoneCodeEntry.Text = SearchCountryPage.countryPhoneCode?.Code;
        }

        /// <summary>
        /// Opens the picker each time the entry gains focus; the entry lets the focus go first, so
        /// the phone does not give it back, and push the picker again, on return.
        /// </summary>
        async void phoneCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            phoneCodeEntry.Unfocus();
            await Navigation.PushAsync(new SearchCountryPage());
        }
    }
}
