/*
 * Builds the filter page from its XAML, hands the specs filters, categories, brands and search
 * text to a FilterViewModel as its binding context, and opens the cart page on a tap.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : ContentPage
    {
        FilterPage main;
        Label TitleLbL;
        Badge CartCount;
        Grid FilterView;
        UXDivers.Grial.GridView specsGridList;
        ActivityIndicator syncIndicator;

        public FilterPage(List<SpecsFilterDTO> specsFilters, List<Category> category, List<CompanyBrand> brands, string searchTxt)
        {
            InitializeComponent();

            // The view model gets this page's Navigation so it can push pages itself.
            BindingContext = new FilterViewModel(Navigation, specsFilters, category, brands, searchTxt);
        }

        async void CartTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Pushes the cart onto the navigation stack, so Back returns here.
            await Navigation.PushAsync(new CartListPage());
        }
    }
}
