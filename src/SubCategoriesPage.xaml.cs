/*
 * Shows a category list whose cells are built in code and picked by language. Each of the five
 * constructors first runs InitializeTemplates, then builds a CategoriesViewModel from its
 * arguments and sets it as the binding context. OnAppearing then runs that view model's load
 * command. Pressing back replaces the navigation root with a new HomePage.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubCategoriesPage : ContentPage
    {
        /// <summary>
        /// Set by every constructor and read in OnAppearing, so it is non-null once the page
        /// appears.
        /// </summary>
        CategoriesViewModel vm;

        /// <summary>
        /// Only this overload sets the title label; the others keep the label's XAML value.
        /// </summary>
        public SubCategoriesPage ()
		{
			InitializeTemplates();
            // The page's Navigation is given to the view model.
            this.BindingContext = vm = new CategoriesViewModel(Navigation);
            TitleLbL.Text = Resx.AppResources.PageTitleCategories;
        }
        public SubCategoriesPage(List<Category> subCaterory, string parentCatName)
        {
            InitializeTemplates();
            this.BindingContext = vm = new CategoriesViewModel(subCaterory, Navigation,parentCatName);
        }
        public SubCategoriesPage(List<Category> subCaterory, List<Item> ParentItems, string parentCatName)
        {
            InitializeTemplates();
            this.BindingContext = vm = new CategoriesViewModel(subCaterory, ParentItems, parentCatName, Navigation);
        }
        /// <summary>
        /// Each overload passes Navigation in a different argument position, so keep each call's
        /// order as written.
        /// </summary>
        public SubCategoriesPage(List<Category> subCaterory, string parentCatName, int BrandId)
        {
            InitializeTemplates();
            this.BindingContext = vm = new CategoriesViewModel(subCaterory, Navigation, parentCatName, BrandId);
        }
        public SubCategoriesPage(List<Category> subCaterory, List<Item> ParentItems, string parentCatName, int BrandId)
        {
            InitializeTemplates();
            this.BindingContext = vm = new CategoriesViewModel(subCaterory, ParentItems, parentCatName, Navigation, BrandId);
        }
        /// <summary>
        /// The XAML's two category templates are empty: the cells are built in code, so they are
        /// handed to the language selector the list uses.
        /// </summary>
        void InitializeTemplates()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which fills Resources. The cast throws if the
            // key holds another type.
            var selector = (LocalizationTemplateSelector)Resources["CategoryLangTemplateSelector"];
            selector.EnglishTemplate = new DataTemplate(CreateEnglishCategoryCell);
            selector.ArabicTemplate = new DataTemplate(CreateArabicCategoryCell);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page is not popped; the app root
            // is replaced instead.
            base.OnBackButtonPressed();
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            return true;
        }
        protected override void OnAppearing()
        {
            // Runs on every appearance, including when returning from the cart or search page.
            vm.LoadClientDataCommand.Execute(null);
        }

        private async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }

        private async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }

        private void LeftTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void RightTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
