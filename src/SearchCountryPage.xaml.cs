/*
 * Lists countries through CountriesListViewModel; selecting one stores it in the static
 * countryPhoneCode, then pops back to the previous page.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class SearchCountryPage : ContentPage
    {
        /// <summary>
        /// Being static, it still holds the last pick after this page is popped.
        /// </summary>
        public static CountryCode countryPhoneCode;
        public SearchCountryPage()
        {
            InitializeComponent();
            BindingContext = new CountriesListViewModel(Navigation);
        }

        async void ItemslistView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            countryPhoneCode = (CountryCode)((ListView)sender).SelectedItem;
            await Navigation.PopAsync();
        }
    }
}
