using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using ShopServer;
using Xamarin.Forms;
using Xunit;

namespace draritra.Tests
{
    /// <summary>Wish list, cart, checkout and payment, my orders: as a client who logged in earlier.</summary>
    public class ShoppingTests : IDisposable
    {
        static ShopStore Store => ShopServerHost.StoreOf(Phone.Server);

        public ShoppingTests()
        {
            Phone.LogIn(1);
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        public void Dispose()
        {
            ShopServerHost.PaymentsAnswerPaid = false;
            UserSettings.ClearAllData();
        }

        /// <summary>Opens the app as the client; App.myAccount is not restored at start yet (the account branch mends it).</summary>
        static App StartAs(int clientId)
        {
            Phone.LogIn(clientId);
            var app = Phone.StartApp();
            App.myAccount.id = clientId;
            return app;
        }

        /// <summary>The client's open cart on the server holds just these lines, with no voucher or shipping data.</summary>
        static OrderRow OpenCart(int clientId, params (int item, double qty)[] lines) => Store.Locked(() =>
        {
            var order = Store.Data.Orders.FirstOrDefault(o => o.ClientID == clientId && o.OrderStatus == 0);
            if (order == null)
                Store.Data.Orders.Add(order = new OrderRow { Id = 9000 + Store.Data.Orders.Count, ClientID = clientId, OrderNumber = "DT-T" + Store.Data.Orders.Count, CreationDate = DateTime.UtcNow, LastUpdatedDate = DateTime.UtcNow });
            order.Lines = lines.Select((l, i) => new LineRow { Id = order.Id * 10 + i, ItemID = l.item, Quantity = l.qty, Price = Store.Data.Items.First(x => x.Id == l.item).Price }).ToList();
            order.ClientVoucherID = null;
            Store.Data.ShippingData.RemoveAll(s => s.OrderID == order.Id);
            return order;
        });

        static Page OpenMenuEntry(App app, string name)
        {
            var menu = Phone.Views(Phone.Root(app).Master).OfType<ListView>().Single();
            menu.SelectedItem = menu.ItemsSource.Cast<MainMenuEntry>().Single(e => e.Name == name);
            return Phone.Screen(app);
        }

        static CartListPage OpenCartFromHome(App app)
        {
            var cartIcon = (View)Phone.Views(Phone.Screen(app)).OfType<Badge>().Single().Parent;
            ((TapGestureRecognizer)cartIcon.GestureRecognizers.Single()).SendTapped(cartIcon);
            Phone.WaitUntil(() => Phone.Screen(app) is CartListPage, "the cart page");
            var page = (CartListPage)Phone.Screen(app);
            Phone.WaitUntil(() => ((CartListViewModel)page.BindingContext).CartList?.Count > 0 && !((CartListViewModel)page.BindingContext).IsBusy, "the cart lines");
            return page;
        }

        static string LastPopupText() =>
            string.Join(" ", Phone.Texts(PopupNavigation.Instance.PopupStack.Last()));

        [Fact]
        public void CartShowsLinesAndTotalsAndChangesQuantitiesAndDeletesALine()
        {
            OpenCart(3, (104, 1), (109, 3));
            var app = StartAs(3);
            var page = OpenCartFromHome(app);
            var vm = (CartListViewModel)page.BindingContext;

            Assert.Equal(new[] { 104, 109 }, vm.CartList.Select(l => l.ItemID));
            Assert.Equal(21450 + 3 * 420, vm.Totalprice);
            Assert.Contains(vm.CartList, l => l.Item.NameAr == "Bosch Serie 4 Washer 8kg" || l.Item.Name == "Bosch Serie 4 Washer 8kg");

            vm.AddItemQtyCommand.Execute(vm.CartList[1]);
            Phone.WaitUntil(() => vm.CartList[1].Quantity == 4, "quantity 4");
            Assert.Equal(21450 + 4 * 420, vm.Totalprice);
            vm.RemoveItemQtyCommand.Execute(vm.CartList[1]);
            Phone.WaitUntil(() => vm.CartList[1].Quantity == 3, "quantity 3");
            vm.RemoveItemQtyCommand.Execute(vm.CartList[0]);
            Phone.WaitUntil(() => !vm.IsBusy, "the cart");
            Assert.Equal(1, vm.CartList[0].Quantity);
            Assert.Equal(1, Store.FindOrder(502).Lines.Single(l => l.ItemID == 104).Quantity);

            vm.RemoveProductFromCartListCommand.Execute(vm.CartList[0]);
            Phone.WaitUntil(() => vm.CartList.Count == 1, "the deleted line");
            Assert.Equal(109, vm.CartList.Single().ItemID);
            Assert.Equal(1260, vm.Totalprice);
        }
    }
}
