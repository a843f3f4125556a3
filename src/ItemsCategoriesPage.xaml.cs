/*
 * Shows a category's products with a sort picker, handing data and cart loading to an
 * ItemsViewModel built from the given products and category name. Tapping a product pushes a
 * ProductDetailPage for its Item, and the cart and search taps push their own pages.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsCategoriesPage : ContentPage
    {
        ItemsViewModel vm;
        /// <summary>
        /// Chains to this() so the XAML controls exist before SortPicker is filled and the view
        /// model is bound.
        /// </summary>
        public ItemsCategoriesPage(List<Item> _products, string _categoryName) : this()
        {
            // Insertion order sets the indices: low-to-high is 0, high-to-low is 1.
            SortPicker.Items.Add(Resx.AppResources.StringPriceLowToHigh);
            SortPicker.Items.Add(Resx.AppResources.StringPriceHighToLow);
            // Kept in vm because OnAppearing reuses it.
            BindingContext = vm = new ItemsViewModel(this.Navigation, _products, _categoryName);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning from another page reloads the cart items.
            vm.LoadCartItemsCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        async void CategoryItemslistView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ProductDetailPage page = new ProductDetailPage((sender as ListView).SelectedItem as Item);
            await Navigation.PushAsync(page);
        }

        async void OnProductTapped(object sender, EventArgs e)
        {
            // Reads the Item from the tapped element's BindingContext, not from a list selection.
            ProductDetailPage page = new ProductDetailPage((sender as BindableObject).BindingContext as Item);
            await Navigation.PushAsync(page);
        }

        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ProductDetailPage page = new ProductDetailPage((sender as ListView).SelectedItem as Item);
            await Navigation.PushAsync(page);
        }

        async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }

        async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }       
    }
}
