/*
 * UI tests for the wish list, cart, checkout, payments and order history. Each test first sets a
 * client's open cart or favourites on the shop server's store, then starts the app as that client.
 * OpenCart writes the client's not-submitted order with chosen lines, StartAs logs in and waits
 * for Home's data, and helpers reach the cart, product details or checkout pages by tapping the
 * views a user would. After each step, tests wait on view-model fields and then compare them with
 * the store's rows. Dispose resets the store rows the tests change, the payment answer and the
 * saved settings, and the language tests switch back to English in finally.
 */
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
        /// <summary>
        /// The shop server's store; tests read and write it only through Locked.
        /// </summary>
        static ShopStore Store => ShopServerHost.StoreOf(Phone.Server);

        public ShoppingTests()
        {
            Phone.LogIn(1);
            AccountTests.ClosePopups();
        }

        public void Dispose()
        {
            // Payments go back to answering unpaid, which the card failure test relies on.
            ShopServerHost.PaymentsAnswerPaid = false;
            // The store back as seeded for the other tests: client 3's cart, no open carts for 1 and 2.
            OpenCart(3, (104, 1), (109, 3));
            // Drops every open cart except client 3's, so a test's first add to cart creates a new
            // order.
            Store.Locked(() => Store.Data.Orders.RemoveAll(o => o.ClientID != 3 && o.OrderStatus == (int)OrderStatus.NotSubmitted));
            // Client 1 keeps only favourite 105, which the heart tests count from.
            Store.Locked(() => Store.Data.Favorites.RemoveAll(f => f.ClientID == 1 && f.ItemID != 105));
            UserSettings.ClearAllData();
        }

        /// <summary>Opens the app as the client.</summary>
        static App StartAs(int clientId)
        {
            // LogIn comes before StartApp so the stored settings are there when the app opens.
            Phone.LogIn(clientId);
            var app = Phone.StartApp();
            HomeLoaded(app);
            return app;
        }

        /// <summary>Waits for Home's own loading, so none of it runs on into the next test's app start.</summary>
        static void HomeLoaded(App app)
        {
            Phone.WaitUntil(() => Phone.Screen(app) is HomePage, "Home");
            var home = (HomeViewModel)Phone.Screen(app).BindingContext;
            // Home is loaded once its popular items are set and it is no longer busy.
            Phone.WaitUntil(() => home.PopularItems != null && !home.IsBusy, "Home's data");
        }

        /// <summary>The client's open cart on the server holds just these lines, with no voucher or shipping data.</summary>
        static OrderRow OpenCart(int clientId, params (int item, double qty)[] lines) => Store.Locked(() =>
        {
            // Reuses the client's not-submitted order if one exists, or else creates one.
            var order = Store.Data.Orders.FirstOrDefault(o => o.ClientID == clientId && o.OrderStatus == (int)OrderStatus.NotSubmitted);
            if (order == null)
                Store.Data.Orders.Add(order = new OrderRow { Id = 9000 + Store.Data.Orders.Count, ClientID = clientId, OrderNumber = "DT-T" + Store.Data.Orders.Count, CreationDate = DateTime.UtcNow, LastUpdatedDate = DateTime.UtcNow });
            // Lines are replaced outright, with ids of the order id times ten plus position
            // (90050, 90051 for order 9005), and each price is taken from its item row.
            order.Lines = lines.Select((l, i) => new LineRow { Id = order.Id * 10 + i, ItemID = l.item, Quantity = l.qty, Price = Store.Data.Items.First(x => x.Id == l.item).Price }).ToList();
            // With no voucher and no shipping rows for the order, the cart and checkout start
            // without a discount or a saved address.
            order.ClientVoucherID = null;
            // Shipping row 1 becomes the default address, which Checkout waits to see as Cairo.
            Store.Data.ShippingData.Single(s => s.Id == 1).SetDefaultAddress = true;
            Store.Data.ShippingData.RemoveAll(s => s.OrderID == order.Id);
            return order;
        });

        static Page OpenMenuEntry(App app, string name)
        {
            InformationTests.OpenFromMenu(app, name);
            return Phone.Screen(app);
        }

        static CartListPage OpenCartFromHome(App app)
        {
            // The cart icon is the parent of the screen's only Badge, and its single recognizer
            // must be a tap.
            var cartIcon = (View)Phone.Views(Phone.Screen(app)).OfType<Badge>().Single().Parent;
            Phone.OnMainThread(() => ((TapGestureRecognizer)cartIcon.GestureRecognizers.Single()).SendTapped(cartIcon));
            Phone.WaitUntil(() => Phone.Screen(app) is CartListPage, "the cart page");
            var page = (CartListPage)Phone.Screen(app);
            // Waits until lines show, so this helper needs a non-empty cart or it times out.
            Phone.WaitUntil(() => page.BindingContext is CartListViewModel cart && cart.CartList?.Count > 0 && !cart.IsBusy, "the cart lines");
            return page;
        }

        /// <summary>
        /// The cart page has a single ListView, and its rows are built through SearchTests.Row.
        /// </summary>
        static View CartRow(Page cart, int index) => SearchTests.Row(Phone.Views(cart).OfType<ListView>().Single(), index);

        /// <summary>
        /// Texts of the topmost popup, joined by spaces for substring checks.
        /// </summary>
        static string LastPopupText() =>
            string.Join(" ", Phone.Texts(PopupNavigation.Instance.PopupStack.Last()));

        [Fact]
        public void CartShowsLinesAndTotalsAndChangesQuantitiesAndDeletesALineInEitherLanguage()
        {
            InformationTests.ForgetEarlierStarts();
            // Client 3's cart: one of item 104 and three of item 109.
            OpenCart(3, (104, 1), (109, 3));
            var app = StartAs(3);
            var page = OpenCartFromHome(app);
            var vm = (CartListViewModel)page.BindingContext;

            Assert.Equal(new[] { 104, 109 }, vm.CartList.Select(l => l.ItemID));
            // 21450 for item 104 plus 3 × 420 for item 109 gives 22710.
            Assert.Equal(21450 + 3 * 420, vm.Totalprice);
            Assert.Contains("Bosch Serie 4 Washer 8kg", Phone.Texts(CartRow(page, 0)));

            // Adding one of item 109 raises the total by 420, to 23130.
            Phone.OnMainThread(() => vm.AddItemQtyCommand.Execute(vm.CartList[1]));
            Phone.WaitUntil(() => vm.CartList[1].Quantity == 4, "quantity 4");
            Assert.Equal(21450 + 4 * 420, vm.Totalprice);
            Phone.OnMainThread(() => vm.RemoveItemQtyCommand.Execute(vm.CartList[1]));
            Phone.WaitUntil(() => vm.CartList[1].Quantity == 3, "quantity 3");
            // Decreasing a line already at quantity 1 keeps it at 1, both on the phone and in the
            // server's order 502.
            Phone.OnMainThread(() => vm.RemoveItemQtyCommand.Execute(vm.CartList[0]));
            Phone.WaitUntil(() => !vm.IsBusy, "the cart");
            Assert.Equal(1, vm.CartList[0].Quantity);
            Assert.Equal(1, Store.FindOrder(502).Lines.Single(l => l.ItemID == 104).Quantity);

            // Deleting item 104's line leaves 3 × 420 = 1260.
            Phone.OnMainThread(() => vm.RemoveProductFromCartListCommand.Execute(vm.CartList[0]));
            Phone.WaitUntil(() => vm.CartList.Count == 1, "the deleted line");
            Assert.Equal(109, vm.CartList.Single().ItemID);
            Assert.Equal(1260, vm.Totalprice);

            // After the switch to Arabic, Home reloads and the cart row shows item 109's Arabic
            // name.
            InformationTests.TapMenuLabel(app, "عربي");
            try
            {
                HomeLoaded(app);
                Assert.Contains("جوان باب الثلاجة", Phone.Texts(CartRow(OpenCartFromHome(app), 0)));
            }
            finally
            {
                // The culture goes back to English even if an assert failed, since later tests
                // match English texts.
                Phone.OnMainThread(() => CultureSettings.SetCulture("en"));
            }
        }

        [Fact]
        public void CartPicksAVoucherAndAppliesAndRemovesAPromoCode()
        {
            // Three of item 109 make a 1260 subtotal.
            OpenCart(1, (109, 3));
            var app = StartAs(1);
            var vm = (CartListViewModel)OpenCartFromHome(app).BindingContext;
            // The list also holds an entry with Id 0, picked later to remove the voucher, so more
            // than one entry is awaited.
            Phone.WaitUntil(() => vm.ClientVoucher?.Count > 1, "the client's vouchers");

            Phone.OnMainThread(() => vm.SelectedVoucher = vm.ClientVoucher.Single(v => v.Voucher.Title == "500 EGP off"));
            // The fixed voucher takes 500 off: 1260 − 500 = 760.
            Phone.WaitUntil(() => vm.TotalDiscount == 500, "the voucher's discount");
            Assert.Equal(760, vm.Totalprice);

            // A blank code is refused on the phone with a message popup.
            Phone.OnMainThread(() => vm.PromoCode = " ");
            Phone.OnMainThread(() => vm.OnApplyPromoCodeCommand.Execute(null));
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1, "the blank code's message");
            Assert.Contains("Please Enter Valid PromoCode!", LastPopupText());

            // The promo code becomes the 5% voucher: 5% of 1260 is 63, which leaves 1197.
            Phone.OnMainThread(() => vm.PromoCode = "WELCOME5");
            Phone.OnMainThread(() => vm.OnApplyPromoCodeCommand.Execute(null));
            Phone.WaitUntil(() => vm.SelectedVoucher?.Voucher?.Title == "Welcome 5%" && vm.TotalDiscount == 63, "the promo code's discount");
            Assert.Equal(1197, vm.Totalprice);

            // Another voucher over the partner's promo code: the code is released and the pick kept.
            Phone.OnMainThread(() => vm.SelectedVoucher = vm.ClientVoucher.Single(v => v.Voucher.Title == "500 EGP off"));
            Phone.WaitUntil(() => vm.TotalDiscount == 500 && !vm.IsBusy, "the voucher picked over the promo code");
            Assert.Equal("500 EGP off", vm.SelectedVoucher?.Voucher?.Title);
            Assert.DoesNotContain(Store.Locked(() => Store.Data.ClientVouchers.ToList()), g => g.ClientID == 1 && g.VoucherID == 3);

            // Picking the Id 0 entry removes the voucher: the discount drops to 0 and the open
            // order's ClientVoucherID becomes null.
            Phone.OnMainThread(() => vm.SelectedVoucher = vm.ClientVoucher.Single(v => v.Id == 0));
            Phone.WaitUntil(() => vm.TotalDiscount == 0 && !vm.IsBusy, "the voucher removed");
            Assert.Null(Store.Locked(() => Store.Data.Orders.Single(o => o.ClientID == 1 && o.OrderStatus == (int)OrderStatus.NotSubmitted).ClientVoucherID));
            Assert.DoesNotContain(Store.Locked(() => Store.Data.ClientVouchers.ToList()), g => g.ClientID == 1 && g.VoucherID == 3);
        }

        [Fact]
        public void WishListListsFavouritesAddsOneToTheCartAndRemovesIt()
        {
            // Client 2 gets favourite 105 only if it has no favourites yet, so its wish list holds
            // exactly one item.
            Store.Locked(() => { if (!Store.Data.Favorites.Any(f => f.ClientID == 2)) Store.Data.Favorites.Add(new FavoriteRow { Id = 9100, ClientID = 2, ItemID = 105 }); return 0; });
            // With no open cart for client 2, the first add creates one.
            Store.Locked(() => Store.Data.Orders.RemoveAll(o => o.ClientID == 2 && o.OrderStatus == (int)OrderStatus.NotSubmitted));
            var app = StartAs(2);
            var page = Assert.IsType<WishListPage>(OpenMenuEntry(app, "Favorites"));
            var vm = (WishListViewModel)page.BindingContext;
            Phone.WaitUntil(() => vm.WishList?.Count == 1, "the wish list");
            var item = vm.WishList.Single();
            Assert.Equal("Samsung Split AC 1.5HP", item.Name);
            // The row's texts show the brand and a spec value, in English here and in Arabic
            // below.
            var row = Phone.Texts(SearchTests.Row(page.FindByName<ListView>("wishlistView"), 0));
            Assert.Contains("Samsung", row);
            Assert.Contains("Cooling and heating", row);

            InformationTests.TapMenuLabel(app, "عربي");
            try
            {
                HomeLoaded(app);
                // After the switch, the menu entry is found by its Arabic title.
                page = Assert.IsType<WishListPage>(OpenMenuEntry(app, "المفضلة"));
                vm = (WishListViewModel)page.BindingContext;
                Phone.WaitUntil(() => vm.WishList?.Count == 1, "the wish list in Arabic");
                item = vm.WishList.Single();
                row = Phone.Texts(SearchTests.Row(page.FindByName<ListView>("wishlistView"), 0));
                Assert.Contains("سامسونج", row);
                Assert.Contains("بارد ساخن", row);

                // Adding an item that is not in the cart creates the order with that line.
                Phone.OnMainThread(() => vm.AddProductToCartListCommand.Execute(item));
                Phone.WaitUntil(() => App.myCartList.Count == 1, "the new cart");
                Assert.Equal(105, Store.Locked(() => Store.Data.Orders.Single(o => o.ClientID == 2 && o.OrderStatus == (int)OrderStatus.NotSubmitted).Lines.Single().ItemID));
                // Adding an item already in the cart opens the cart page instead of adding again.
                Phone.OnMainThread(() => vm.AddProductToCartListCommand.Execute(item));
                Phone.WaitUntil(() => Phone.Screen(app) is CartListPage, "the cart, as the item is in it already");
                var cartVm = (CartListViewModel)Phone.Screen(app).BindingContext;
                Phone.WaitUntil(() => cartVm.CartList?.Count == 1 && !cartVm.IsBusy, "the cart's line");

                // The test returns to the wish list before removing the favourite.
                Phone.OnMainThread(() => Phone.Screen(app).Navigation.PopAsync());
                Phone.OnMainThread(() => vm.RemoveProductToWishListCommand.Execute(item));
                // IsNoWishItem turns true once the list is empty, and the server then holds no
                // favourites for client 2.
                Phone.WaitUntil(() => vm.IsNoWishItem, "the empty wish list");
                Assert.DoesNotContain(Store.Locked(() => Store.Data.Favorites.ToList()), f => f.ClientID == 2);
            }
            finally
            {
                Phone.OnMainThread(() => CultureSettings.SetCulture("en"));
            }
        }

        /// <summary>Opens the Bosch fridge (101) from Home's latest arrivals; its accessory cards are 107 and 109.</summary>
        static ProductDetailPage OpenFridgeDetails(App app)
        {
            CatalogueTests.TapNamed(Phone.Screen(app), "Bosch No Frost Fridge 505L");
            Phone.WaitUntil(() => Phone.Screen(app) is ProductDetailPage page && CatalogueTests.Loaded(page), "the product details");
            return (ProductDetailPage)Phone.Screen(app);
        }

        /// <summary>
        /// The accessory card whose bound Item has this id.
        /// </summary>
        static ProductCardItemTemplate Card(Page details, int itemId) =>
            Phone.Views(details).OfType<ProductCardItemTemplate>().Single(c => ((Item)c.BindingContext).Id == itemId);

        /// <summary>
        /// The card's cart button is its only Grid with a gesture recognizer; leaving out the
        /// CardView lets Single match one view.
        /// </summary>
        static View CardCartButton(ProductCardItemTemplate card) => Phone.Views(card).OfType<Grid>().Single(g => g.GestureRecognizers.Count > 0 && !(g is UXDivers.Grial.CardView));

        /// <summary>
        /// The details heart is the label with this icon text that has a gesture recognizer.
        /// </summary>
        static View DetailsHeart(Page details) => Phone.Views(details).OfType<Label>().Single(l => l.Text == "\uE97D" && l.GestureRecognizers.Count > 0);

        /// <summary>
        /// Lines of the client's open order, or an empty array when there is none.
        /// </summary>
        static LineRow[] OpenCartLines(int clientId) =>
            Store.Locked(() => Store.Data.Orders.SingleOrDefault(o => o.ClientID == clientId && o.OrderStatus == (int)OrderStatus.NotSubmitted)?.Lines.ToArray() ?? new LineRow[0]);

        [Fact]
        public void BuyFromDetailsStartsTheCartWithItsQuantityACardAddsToItAndAnItemInTheCartOpensIt()
        {
            var app = StartAs(1);
            var details = OpenFridgeDetails(app);
            // Two AddBtn clicks raise the quantity from 1 to 3 before buying.
            Phone.OnMainThread(() => details.FindByName<Button>("AddBtn").SendClicked());
            Phone.OnMainThread(() => details.FindByName<Button>("AddBtn").SendClicked());
            // The buy button is the third Button on the page in depth-first order.
            var buy = Phone.Views(details).OfType<Button>().ElementAt(2);
            Phone.OnMainThread(buy.SendClicked);
            Phone.WaitUntil(() => OpenCartLines(1).Length == 1, "the new cart order");
            Assert.Equal((101, 3d), (OpenCartLines(1)[0].ItemID, OpenCartLines(1)[0].Quantity));
            // The badge counts cart lines, not units: one line of three units shows 1.
            Phone.WaitUntil(() => details.FindByName<Badge>("CartCount").Text == "1", "the cart badge");

            // The accessory card adds one unit of item 107 as a second line, and the badge shows
            // 2.
            AccountTests.Tap(CardCartButton(Card(details, 107)));
            Phone.WaitUntil(() => OpenCartLines(1).Length == 2 && details.FindByName<Badge>("CartCount").Text == "2", "the accessory in the cart and the badge");
            Assert.Equal(new[] { (101, 3d), (107, 1d) }, OpenCartLines(1).Select(l => (l.ItemID, l.Quantity)));

            // Buying the fridge again opens the cart, because the fridge is already in it.
            Phone.OnMainThread(buy.SendClicked);
            Phone.WaitUntil(() => Phone.Screen(app) is CartListPage, "the cart, as the fridge is in it already");
            var cartVm = (CartListViewModel)Phone.Screen(app).BindingContext;
            Phone.WaitUntil(() => cartVm.CartList?.Count == 2 && !cartVm.IsBusy, "the cart's lines");
        }

        [Fact]
        public void HeartsOnDetailsAndOnACardAddAndRemoveFavourites()
        {
            var app = StartAs(1);
            var details = OpenFridgeDetails(app);
            // Client 1's favourite item ids on the server, sorted; the list starts as just 105.
            int[] Favourites() => Store.Locked(() => Store.Data.Favorites.Where(f => f.ClientID == 1).Select(f => f.ItemID).OrderBy(i => i).ToArray());

            // Each heart tap toggles: the first adds the item on the server and to App.myWishList,
            // and the second removes it.
            AccountTests.Tap(DetailsHeart(details));
            Phone.WaitUntil(() => Favourites().Length == 2 && App.myWishList.Count == 2, "the fridge in the wish list");
            AccountTests.Tap(Phone.Views(Card(details, 107)).OfType<UXDivers.Grial.Checkbox>().Single());
            Phone.WaitUntil(() => Favourites().Length == 3 && App.myWishList.Count == 3, "the accessory in the wish list");
            Assert.Equal(new[] { 101, 105, 107 }, Favourites());

            AccountTests.Tap(DetailsHeart(details));
            Phone.WaitUntil(() => Favourites().Length == 2 && App.myWishList.Count == 2, "the fridge out of the wish list");
            AccountTests.Tap(Phone.Views(Card(details, 107)).OfType<UXDivers.Grial.Checkbox>().Single());
            Phone.WaitUntil(() => Favourites().Length == 1 && App.myWishList.Count == 1, "the accessory out of the wish list");
            Assert.Equal(new[] { 105 }, Favourites());
        }

        [Fact]
        public void AGuestsBuyCartAndHeartTapsOnDetailsAndCardOpenTheLogin()
        {
            // With the settings cleared, no client is logged in.
            UserSettings.ClearAllData();
            var app = Phone.StartApp();
            HomeLoaded(app);
            var details = OpenFridgeDetails(app);
            var card = Card(details, 107);
            // Buy, the card's cart button, the details heart and the card heart each require a
            // login.
            foreach (var tap in new Action[] { () => Phone.Views(details).OfType<Button>().ElementAt(2).SendClicked(), () => AccountTests.Tap(CardCartButton(card)),
                () => AccountTests.Tap(DetailsHeart(details)), () => AccountTests.Tap(Phone.Views(card).OfType<UXDivers.Grial.Checkbox>().Single()) })
            {
                Phone.OnMainThread(tap);
                // Each tap must push the login as the only modal page, wrapped in a
                // NavigationPage.
                Phone.WaitUntil(() => details.Navigation.ModalStack.Count == 1, "the login");
                Assert.IsType<LoginPage>(((NavigationPage)details.Navigation.ModalStack[0]).CurrentPage);
                // The login is closed before the next tap, so the modal count starts at zero
                // again.
                Phone.OnMainThread(() => details.Navigation.PopModalAsync());
                Phone.WaitUntil(() => details.Navigation.ModalStack.Count == 0, "the login to close");
            }
            // None of the taps moved away from the details page.
            Assert.Same(details, Phone.Screen(app));
        }

        [Fact]
        public void ASearchResultsHeartAndCartTapsAddToFavouritesAndCartAndAnItemInTheCartOpensIt()
        {
            var app = StartAs(1);
            var page = SearchTests.OpenSearch(app);
            SearchTests.Search(page, "Refri", "Refrigerators");
            var vm = (SearchViewModel)page.BindingContext;
            // Row 1 of the results is item 102.
            var row = SearchTests.Row(SearchTests.Lists(page)[0], 1);
            // The cart button is the Grid whose tap recognizer runs the view model's add-to-cart
            // command.
            var cart = Phone.Views(row).OfType<Grid>().Single(g => g.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command == vm.AddProductToCartListCommand));

            AccountTests.Tap(Phone.Views(row).OfType<UXDivers.Grial.Checkbox>().Single());
            // The wish list grows from the seeded 105 to two items.
            Phone.WaitUntil(() => App.myWishList.Count == 2, "the fridge in the wish list");
            Assert.Contains(Store.Locked(() => Store.Data.Favorites.ToList()), f => f.ClientID == 1 && f.ItemID == 102);
            AccountTests.Tap(cart);
            Phone.WaitUntil(() => App.myCartList.Count == 1, "the new cart");
            Assert.Equal((102, 1d), (OpenCartLines(1)[0].ItemID, OpenCartLines(1)[0].Quantity));
            // A second tap finds item 102 in the cart and opens the cart page.
            AccountTests.Tap(cart);
            Phone.WaitUntil(() => Phone.Screen(app) is CartListPage, "the cart, as the fridge is in it already");
        }

        /// <summary>From the cart's checkout button to the shipping data page, once the default address shows.</summary>
        static OrderShippingDataPage Checkout(App app)
        {
            var cart = OpenCartFromHome(app);
            // The checkout button is the single Button in the cart list's footer.
            var footer = Phone.Views(cart).OfType<ListView>().Single().FooterElement;
            Phone.OnMainThread(() => Phone.Views(footer).OfType<Button>().Single().SendClicked());
            Phone.WaitUntil(() => Phone.Screen(app) is OrderShippingDataPage, "the shipping data page");
            var page = (OrderShippingDataPage)Phone.Screen(app);
            var vm = (OrderShippingViewModel)page.BindingContext;
            // The shipping data is ready once the default address's city, Cairo, is selected and
            // the page is idle.
            Phone.WaitUntil(() => vm.SelectedCity?.Name == "Cairo" && !vm.IsBusy, "the default address");
            return page;
        }

        /// <summary>
        /// Buttons by depth-first position: on the shipping page, 0 saves the data, 1 pays cash, 2
        /// pays by card and 3 uses the other gateway.
        /// </summary>
        static Button PageButton(Page page, int index) => Phone.Views(page).OfType<Button>().ElementAt(index);

        [Fact]
        public void CheckoutSavesShippingDataComputesTheFeeAndPaysCash()
        {
            var order = OpenCart(1, (109, 3));
            var app = StartAs(1);
            var page = Checkout(app);
            var vm = (OrderShippingViewModel)page.BindingContext;
            Assert.Equal("12 Tahrir St.", vm.Address);
            Assert.Equal("+20", vm.CountryPrefix);

            // The fourth Entry is the contact phone, as the saved row confirms below.
            Phone.OnMainThread(() => Phone.Views(page).OfType<Entry>().ElementAt(3).Text = "01005556666");
            Phone.OnMainThread(() => PageButton(page, 0).SendClicked());
            // Saving makes the server compute the fee: total = 1260 + 46 = 1306.
            Phone.WaitUntil(() => vm.ShippingFees > 0 && !vm.IsBusy, "the shipping fee");
            Assert.Equal(40 + 2 * 3, vm.ShippingFees); // 2.4 kg to Cairo: base fee + per started kg
            Assert.Equal(1260 + 46, vm.TotalPrice);
            // The shipping row is saved for this order with the entered phone, city 1 and the
            // default address.
            var saved = Store.Locked(() => Store.Data.ShippingData.Single(s => s.OrderID == order.Id));
            Assert.Equal(("+20", "01005556666", 1, "12 Tahrir St."), (saved.CountryPrefix, saved.ContactPhone, saved.CityID, saved.Address));

            Phone.OnMainThread(() => PageButton(page, 1).SendClicked());
            // After a cash payment, the app returns to Home with one popup.
            Phone.WaitUntil(() => Phone.Screen(app) is HomePage && PopupNavigation.Instance.PopupStack.Count == 1, "home after the order");
            HomeLoaded(app);
            Assert.Contains("Your order has been added successfully", LastPopupText());
            // The server's order turns Submitted, with cash as its payment method.
            Assert.Equal(((int)OrderStatus.Submitted, (int?)(int)Payment.Cash), (order.OrderStatus, order.PaymentMethod));
            // The phone's cart list is empty once the order is submitted.
            Assert.Empty(App.myCartList);
        }

        [Fact]
        public void CardPaymentPageShowsTheFailureWhenTheGatewayAnswersUnpaid()
        {
            var order = OpenCart(1, (107, 1));
            var app = StartAs(1);
            var page = Checkout(app);

            // The card payment is answered unpaid, because Dispose left PaymentsAnswerPaid false.
            Phone.OnMainThread(() => PageButton(page, 2).SendClicked());
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1 && Phone.Screen(app) is HomePage, "the payment's failure");
            HomeLoaded(app);
            Assert.Contains("Sorry we couldn't submit your order now!", LastPopupText());
            // The order stays not submitted, and the server records an unpaid card payment for it.
            Assert.Equal((int)OrderStatus.NotSubmitted, order.OrderStatus);
            Assert.Contains(Store.Locked(() => Store.Payments.ToList()), p => p.OrderID == order.Id && p.Gateway == "card" && !p.Paid);
        }

        [Fact]
        public void ValuPaymentAnsweredPaidSubmitsTheOrderAndEmptiesTheCart()
        {
            var order = OpenCart(1, (110, 2));
            // Set before the app starts, so this payment is answered paid.
            ShopServerHost.PaymentsAnswerPaid = true;
            var app = StartAs(1);
            var page = Checkout(app);

            // The fourth button's payment is answered paid, so the order is submitted with
            // Payment.Vlau as its method.
            Phone.OnMainThread(() => PageButton(page, 3).SendClicked());
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1 && Phone.Screen(app) is HomePage, "the paid order");
            HomeLoaded(app);
            Assert.Contains("Your order has been added successfully", LastPopupText());
            Assert.Equal(((int)OrderStatus.Submitted, (int?)(int)Payment.Vlau), (order.OrderStatus, order.PaymentMethod));
            Assert.Empty(App.myCartList);
        }

        [Fact]
        public void MyOrdersListsTheClientsOrdersADeliveredOrderOffersReviewsAndItsProductCanBeBoughtAgain()
        {
            var app = StartAs(1);
            var page = Assert.IsType<MyOrderPage>(OpenMenuEntry(app, "My Orders"));
            var vm = (OrdersViewModel)page.BindingContext;
            Phone.WaitUntil(() => vm.Orders?.Count > 0, "the client's orders");
            // Order 501 shows as delivered, and its price equals the server's Paid total for it.
            var delivered = vm.Orders.Single(o => o.Id == 501);
            Assert.Equal(("Delivered", Store.Locked(() => Store.Totals(Store.FindOrder(501)).Paid)), (delivered.Status, delivered.OrderPrice));

            Phone.OnMainThread(() => vm.OrderSelectedCommand.Execute(delivered));
            Phone.WaitUntil(() => Phone.Screen(app) is OrderDetailsPage, "the order's details");
            var details = (OrdersViewModel)Phone.Screen(app).BindingContext;
            Phone.WaitUntil(() => details.Orders?.Count == 1, "the order's items");
            // Order items carry the item id and quantity: one of item 101 and two of item 107.
            Assert.Equal(new[] { (101, 1d), (107, 2d) }, details.Orders[0].OrderItems.Select(i => (i.Id, i.ItemQty)));
            var items = Phone.Screen(app).FindByName<ListView>("itemListView");
            Assert.Contains("Bosch No Frost Fridge 505L", Phone.Texts(SearchTests.Row(items, 0)));
            Assert.Contains("Fridge Water Filter", Phone.Texts(SearchTests.Row(items, 1)));
            // A delivered order offers a review on every item.
            Assert.All(details.Orders[0].OrderItems, i => Assert.True(i.ShowReview));

            // Selecting an order item opens that product's details page.
            Phone.OnMainThread(() => details.ItemSelectedCommand.Execute(details.Orders[0].OrderItems[0]));
            Phone.WaitUntil(() => (Phone.Screen(app).BindingContext as ProductViewModel)?.Item != null, "the ordered product's details");
            // The third button there buys again; with no open cart, a new one holds one of item
            // 101.
            Phone.OnMainThread(() => Phone.Views(Phone.Screen(app)).OfType<Button>().ElementAt(2).SendClicked());
            Phone.WaitUntil(() => OpenCartLines(1).Length == 1, "the ordered product bought again");
            Assert.Equal((101, 1d), (OpenCartLines(1)[0].ItemID, OpenCartLines(1)[0].Quantity));
        }
    }
}
