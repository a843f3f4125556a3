using System;
using Xamarin.Forms;

namespace draritra
{
    public partial class CategoriesPage : ContentPage
    {
        CategoriesViewModel vm;
        public CategoriesPage()
        {
            InitializeComponent();
            this.BindingContext = vm = new CategoriesViewModel(Navigation);
            TitleLbL.Text = Resx.AppResources.PageTitleCategories;
        }
        /// <summary>
        /// Returning true consumes the back press, so the default pop is skipped and Home is opened
        /// as a new root instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            return true;
        }
        /// <summary>
        /// Runs each time the page shows again, including after returning from cart or search, so
        /// client data reloads every time.
        /// </summary>
        protected override void OnAppearing()
        {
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
