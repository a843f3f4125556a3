/*
 * Shows a category list whose view model is built by one of five constructors: top level, or a
 * subcategory list under a parent name, optionally with parent items and a brand id. Each time the
 * page appears it runs the view model's load command. Cart and search taps push those pages, and
 * Back resets the app to the home page.
 */
using System;
using System.Collections.Generic;
using draritra.Resx;
using Xamarin.Forms;

namespace draritra
{
    public partial class CategoriesPage : ContentPage
    {
        /// <summary>
        /// Assigned in every constructor so that OnAppearing can reach the load command.
        /// </summary>
        CategoriesViewModel vm;
        #region Main
        public CategoriesPage()
        {
            InitializeComponent();
            BindingContext = vm = new CategoriesViewModel(Navigation);
            // Only the parameterless constructor sets the title here.
            TitleLbL.Text = AppResources.PageTitleCategories;
        }
        public CategoriesPage(List<Category> subCaterory, string parentCatName)
        {
            InitializeComponent();
           
            BindingContext = vm = new CategoriesViewModel(subCaterory, Navigation, parentCatName);
        }

        public CategoriesPage(List<Category> subCaterory, List<Item> ParentItems, string parentCatName)
        {
            InitializeComponent();
            BindingContext = vm = new CategoriesViewModel(subCaterory, ParentItems, parentCatName, Navigation);
        }
        public CategoriesPage(List<Category> subCaterory, string parentCatName, int BrandId)
        {
            InitializeComponent();
            BindingContext = vm = new CategoriesViewModel(subCaterory, Navigation, parentCatName, BrandId);
        }

        public CategoriesPage(List<Category> subCaterory, List<Item> ParentItems, string parentCatName, int BrandId)
        {
            InitializeComponent();
            BindingContext = vm = new CategoriesViewModel(subCaterory, ParentItems, parentCatName, Navigation, BrandId);
        }
        #endregion Main

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // Returning true marks the press as handled, so the default pop is skipped and a new
            // home page becomes the root.
            MainMenuPage.OpenPageAsRoot.Invoke(new NavigationPage(new HomePage()));
            return true;
        }
        protected override void OnAppearing()
        {
            // This runs on every appearance, including the return from the cart or search page, so
            // the data reloads each time.
            vm.LoadClientDataCommand.Execute(null);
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
