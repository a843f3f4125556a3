/*
 * Shows the user's orders through an OrdersViewModel bound as the page's context, keeps a
 * cart-count badge in step with App.myCartList, and pushes detail, search and cart pages onto the
 * navigation stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrderPage : ContentPage
    {
        OrdersViewModel vm;
        public MyOrderPage()
        {
            InitializeComponent();

            CartCount.Text = App.myCartList.Count.ToString();
            vm = new OrdersViewModel(Navigation);
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, reloading orders and the cart badge after returning from
            // pushed pages.
            CartCount.Text = App.myCartList.Count.ToString();
            vm.GetMyOrdersCommand.Execute(null);
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // Rather than popping, it hands a fresh home page to MainMenuPage.OpenPageAsRoot;
            // returning true stops the platform's default back handling.
            MainMenuPage.OpenPageAsRoot.Invoke(new NavigationPage(new HomePage()));
            return true;
        }

        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selected item is cast with as, so an item that is not an OrderViewModel passes
            // null to the details page.
            OrderDetailsPage view = new OrderDetailsPage(((ListView)sender).SelectedItem as OrderViewModel);
            await Navigation.PushAsync(view);
        }

        async void SearchTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }
        async void CartTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }
    }
}
