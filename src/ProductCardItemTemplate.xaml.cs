/*
 * Backs a product card view. Tapping the card opens the product's detail page, while the
 * add-to-cart tap, the favorite tap and a bindable command act on an Item. Both actions first
 * require a logged-in user with a non-zero client id; otherwise a login page is pushed modally.
 * Favoriting toggles the item against App.myWishList. Adding to the cart either appends to the
 * open order in App.Lastorder or creates a new order. While a server call runs, a nested
 * disposable scope shows syncIndicator for at least two seconds, and failed responses are listed
 * in a popup.
 */
using System;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using System.Linq;

namespace draritra
{
    public partial class ProductCardItemTemplate : ContentView
    {

        /// <summary>
        /// The command parameter is cast to Item with as, so a parameter of any other type reaches
        /// AddToCartList as null.
        /// </summary>
        public ICommand AddProductToCartListCommand { get; private set; }

        public ProductCardItemTemplate()
        {
            InitializeComponent();
            // The name of the app's language; pages are built anew when the language changes.
            ProductNameLabel.SetBinding(Label.TextProperty, CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == UXDivers.Grial.LayoutDirection.Rtl ? "NameAr" : "Name");

            AddProductToCartListCommand = new Command(
            async e =>
            {
                await AddToCartList(e as Item);
            });

        }

        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // Uses the tapped element's own binding context rather than this view's, so the detail
            // page shows whatever item that element is bound to.
            await Navigation.PushAsync(new ProductDetailPage((sender as VisualElement).BindingContext as Item));
        }

        async void AddToCartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Exceptions from adding to the cart are swallowed, so a failing tap shows nothing
            // beyond the popups AddToCartList raises itself.
            try
            {
                await AddToCartList(BindingContext as Item);
            }
            catch
            {

            }
        }

        async void AddToFavoriteTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Exceptions escaping AddToWishList end here with no message.
                await AddToWishList(BindingContext as Item);
                return;

            }
            catch
            {

            }
        }

        /// <summary>
        /// Toggles the favorite state. If any entry in App.myWishList has the same Id, the item is
        /// unfavourited; otherwise it is added for the current client. A null wish list counts as
        /// not holding the item. On success the wish list is fetched again through the manager, and
        /// a failed response lists its errors in a popup.
        /// </summary>
        public async Task AddToWishList(Item value)
        {

            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                // The scope is disposed whenever the block is left, including by the returns
                // below. Disposal is what schedules hiding the indicator.
                using (var scope = new ActivityIndicatorScope(this.syncIndicator, true))                {
                    if (App.myWishList?.Where(w => w.Id == value.Id).ToList().Count>0)
                    {
                        try
                        {
                            var response = await FavoriteManager.DefaultManager.UnFavouriteItemAsync(value.Id);
                            if (response?.IsSubmittedSuccessfully == true)
                            {
                                await FavoriteManager.DefaultManager.GetWishListItemsAsync();
                                return;
                            }
                            else
                            {
                                // A fixed two-line header. A null response yields no error lines,
                                // so only the header is shown.
                                var errorMessage = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                                // Each non-empty error goes on its own line under the header.
                                foreach (var error in response?.Errors ?? Enumerable.Empty<string>())
                                {
                                    if (!string.IsNullOrEmpty(error))
                                        errorMessage += error + Environment.NewLine;
                                }
                                await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", errorMessage));
                                return;
                            }
                        }
                        catch
                        {
                            return;
                        }
                    }
                    else
                    {



                        try
                        {
                            var request = new ClientFavoriteModel()
                            {
                                clientID = UserSettings.ClientId,
                                itemID = value.Id,
                            };

                            // The request pairs the logged-in client id with the item id.
                            var response = await FavoriteManager.DefaultManager.AddItemClientFavourite(request);
                            if (response?.IsSubmittedSuccessfully == true)
                            {
                                await FavoriteManager.DefaultManager.GetWishListItemsAsync();
                                return;
                            }
                            else
                            {
                                var errorMessage = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                                foreach (var error in response?.Errors ?? Enumerable.Empty<string>())
                                {
                                    if (!string.IsNullOrEmpty(error))
                                        errorMessage += error + Environment.NewLine;
                                }
                                await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", errorMessage));
                                return;
                            }
                        }
                        catch
                        {
                            // A thrown call ends silently here, whereas the cart path shows a
                            // popup for the same case.
                            return;
                        }
                    }
                }

            }
            else
            {
                await Navigation.PushModalAsync(new NavigationPage(new LoginPage()));
            }
        }

        /// <summary>
        /// Adds the item with quantity 1 to the client's unsubmitted order. A Lastorder with an Id
        /// above zero is treated as the open order. A null order, or an Id of zero or less, leads
        /// to a new order holding only this item. If the cart already holds an item with the same
        /// Id, the cart page opens instead and nothing is sent.
        /// </summary>
        public async Task AddToCartList(Item value)
        {
            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                // This is a lifted comparison: a null Lastorder gives null > 0, which is false, so
                // the else branch creates a new order.
                if (App.Lastorder?.Id > 0)
                {
                    using (var scope = new ActivityIndicatorScope(this.syncIndicator, true))
                    {
                        try
                        {
                            // The return here also skips the cart count update at the end of the
                            // method.
                            if (App.myCartList?.Where(c => c.Item.Id == value.Id).ToList().Count > 0)
                            {
                                await Navigation.PushAsync(new CartListPage());
                                return;
                            }
                            else
                            {
                                // The line takes the item's current price and a quantity of 1. It
                                // is appended to the mapped copy below, not to App.Lastorder.
                                var newOrderItem = new OrderItemModel()
                                {
                                    orderID = App.Lastorder.Id,
                                    itemID = value.Id,
                                    itemPrice = value.ItemPrice,
                                    quantity = 1
                                };

                                var cartConfig = new MapperConfiguration(cfg =>
                                {
                                    cfg.CreateMap<Order, OrderModel>();
                                    cfg.CreateMap<OrderItem, OrderItemModel>();
                                });
                                // Reset clears the static Mapper configuration. The mapping below
                                // uses the instance mapper built from cartConfig instead.
                                Mapper.Reset();
                                var cartmapper = cartConfig.CreateMapper();
                                // The update carries the whole order: its existing lines, mapped
                                // from OrderItem to OrderItemModel, plus the new one.
                                var newLastOrder = cartmapper.Map<Order, OrderModel>(App.Lastorder);
                                newLastOrder.orderItems.Add(newOrderItem);

                                var response = await OrdersManager.DefaultManager.UpdateOrder(newLastOrder);
                                if (response?.IsSubmittedSuccessfully == true)
                                {
                                    // On success the cart items are fetched again through the
                                    // manager.
                                    await OrdersManager.DefaultManager.GetCartItems();
                                }
                                else
                                {
                                    var errorMessage = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                                    foreach (var error in response?.Errors ?? Enumerable.Empty<string>())
                                    {
                                        if (!string.IsNullOrEmpty(error))
                                            errorMessage += error + Environment.NewLine;
                                    }
                                    await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", errorMessage));
                                }
                            }
                        }
                        catch
                        {
                            // Any exception in this branch, from mapping or from the update call,
                            // shows this generic message instead of server errors.
                            await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", "Sorry, We couldn't add this product to cart right now!" + Environment.NewLine + "عذرا ، لم نتمكن من إضافة هذا المنتج إلى عربة التسوق الآن!"));
                        }
                    }
                }
                else
                {
                    using (var scope = new ActivityIndicatorScope(this.syncIndicator, true))
                    {
                        try
                        {
                            // A fresh order for this client, marked not submitted and set to cash
                            // payment, with this item as its only line at quantity 1.
                            var newOrder = new OrderModel()
                            {
                                clientID = UserSettings.ClientId,
                                orderStatus = (int)OrderStatus.NotSubmitted,
                                orderItems = new System.Collections.Generic.List<OrderItemModel>()
                             {
                                 new OrderItemModel()
                                            {
                                                itemID = value.Id,
                                                itemPrice = value.ItemPrice,
                                                quantity =1
                                            }
                             },
                                paymentMethod = (int)Payment.Cash,
                            };

                            var json = JsonConvert.SerializeObject(newOrder);
                            var content = new ByteArrayContent(Encoding.UTF8.GetBytes(json));
                            content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
                            // The value AddOrder returns is not read; only a thrown exception
                            // leads to the popup below.
                            await OrdersManager.DefaultManager.AddOrder(newOrder);
                        }
                        catch
                        {
                            await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", "Sorry, We couldn't add this product to cart right now!" + Environment.NewLine + "عذرا ، لم نتمكن من إضافة هذا المنتج إلى عربة التسوق الآن!"));
                        }
                    }
                }
                // Runs after either branch once its scope has been disposed. It applies only when
                // the parent's binding context is a ProductViewModel. The count falls back to 0
                // when App.myCartList is null.
                if (this.Parent?.BindingContext is ProductViewModel productViewModel)
                    productViewModel.CartitemCount = App.myCartList?.Count ?? 0;
            }
            else
            {
                // Not logged in, or no client id: the login page opens modally inside its own
                // NavigationPage.
                await Navigation.PushModalAsync(new NavigationPage(new LoginPage()));
            }

        }

        /// <summary>
        /// Shows an ActivityIndicator for the life of a using block, with a minimum visible time.
        /// </summary>
        private class ActivityIndicatorScope : IDisposable
        {
            private bool showIndicator;
            private ActivityIndicator indicator;
            private Task indicatorDelay;

            public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;

                if (showIndicator)
                {
                    // The 2000 ms delay starts at construction. A call lasting 500 ms hides the
                    // indicator about 1.5 s after disposal; a call of 3 s hides it right away.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    // An already completed task. Dispose does nothing in this case, so the
                    // indicator is never touched.
                    indicatorDelay = Task.FromResult(0);
                }
            }

            private void SetIndicatorActivity(bool isActive)
            {
                indicator.IsVisible = isActive;
                indicator.IsRunning = isActive;
            }

            public void Dispose()
            {
                if (showIndicator)
                {
                    // Dispose does not wait. The hide is scheduled on the synchronization context
                    // current at disposal, so the scope must be disposed on a thread that has one,
                    // such as the UI thread; otherwise FromCurrentSynchronizationContext throws.
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }
    }
}
