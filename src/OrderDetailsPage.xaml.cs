/*
 * Shows the details of one order. The constructor shows the cart count and binds an
 * OrdersViewModel built from the order's Id, and every time the page appears it runs that view
 * model's GetOrderDetailsCommand. Tapping search or cart opens those pages, and choosing a row in
 * the list opens that item's product page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetailsPage : ContentPage
    {
        OrdersViewModel vm;
        public OrderDetailsPage(OrderViewModel OrderView)
        {
            InitializeComponent();
            // The count is read only here, so it shows the cart as it was when the page was built.
            CartCount.Text = App.myCartList.Count.ToString();
            BindingContext = vm = new OrdersViewModel(Navigation, OrderView.Id);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so coming back from a pushed page reloads the
            // details.
            vm.GetOrderDetailsCommand.Execute(null);
        }
        private async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
             await Navigation.PushAsync(new SearchPage());
        }

        private async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
          await Navigation.PushAsync(new CartListPage());
        }

        private async void itemListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var myItem = ((ListView)sender).SelectedItem;
                // Only the selected row's Id is passed on to the product page.
                ItemView item = new ItemView()
                {
                    Id = ((ItemViewModel)myItem).Id
                };
                // Rows whose ShowReview is set open the product page with the extra true argument.
                if (((ItemViewModel)myItem).ShowReview)
                {
                    await Navigation.PushAsync(new ProductDetailPage(item, true));
                }
                else
                {
                    await Navigation.PushAsync(new ProductDetailPage(item));
                }

            }
            catch (Exception)
            {

            }

        }

    }
}
