/*
 * Shows one product's details, lets the user pick a quantity, and adds the product to the cart or
 * toggles it in the wish list. Each constructor builds the page and its list templates, then sets
 * the cart badge, and most also record the product in itemView. OnAppearing reads itemView.Id to
 * build a fresh ProductViewModel and run its details command. Buy and favourite use item when the
 * page was opened with an Item, and otherwise the view model's loaded Item. Cart and wish-list
 * changes need a logged-in user with a nonzero ClientId; otherwise LoginPage opens modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
        /// <summary>
        /// Holds the product id that OnAppearing and the review tap read. The Item constructor
        /// fills it with only the id.
        /// </summary>
        ItemView itemView;
        /// <summary>
        /// Only the Item constructor sets this, so the other constructors leave it null and buying
        /// or favouriting falls back to vm.Item.
        /// </summary>
        Item item;
        ProductViewModel vm;
        /// <summary>
        /// Quantity placed on a new order line. It starts at 1 and only the add and remove buttons
        /// change it.
        /// </summary>
        int qty=1;
        public ProductDetailPage()
        {
            // The cart badge shows the cart count at construction time. OnBuy later pushes the
            // updated count through vm.CartitemCount.
            InitializeTemplates();
            CartCount.Text = App.myCartList.Count.ToString();
        }
        public ProductDetailPage(Item product)
        {
            InitializeTemplates();
            CartCount.Text = App.myCartList.Count.ToString();
            item = product;
            itemView = new ItemView();
            itemView.Id = item.Id;
        }
        public ProductDetailPage(ItemView product)
        {
            InitializeTemplates();
            CartCount.Text = App.myCartList.Count.ToString();
            itemView = product;
        }
        public ProductDetailPage(ItemView product,bool ShowReview)
        {
            InitializeTemplates();
            CartCount.Text = App.myCartList.Count.ToString();
            itemView = product;
            // ShowReview only toggles the review grid. The other constructors keep whatever
            // visibility the markup gives it.
            ReviewGrid.IsVisible = ShowReview;
        }
        /// <summary>
        /// The specs, accessories and reviews lists take the templates built in code.
        /// </summary>
        void InitializeTemplates()
        {
            // This must run first, because the named lists set below exist only after
            // InitializeComponent.
            InitializeComponent();
            // The specs list picks an English or Arabic template per item through
            // LocalizationTemplateSelector. The accessories and reviews lists each use one fixed
            // template.
            SpecsList.ItemTemplate = new LocalizationTemplateSelector { EnglishTemplate = CreateValueItemTemplate(), ArabicTemplate = LoadArabicValueItemTemplate() };
            AccessoriesList.ItemTemplate = productCardTemplate;
            ReviewsList.ItemTemplate = reviewTemplate;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new view model is built on every appearance, so returning to this page reloads the
            // details and replaces the binding context.
            this.BindingContext = vm = new ProductViewModel(Navigation,itemView.Id);
            vm.GetItemDetailsCommand.Execute(null);
        }

        async void OnImageTapped(System.Object sender, System.EventArgs e)
        {
            // The sender is cast to CachedImage and its Source is handed to the full-screen page,
            // which is pushed modally inside its own NavigationPage.
            ViewImageFullScreenPage viewImageFullScreenPage = new ViewImageFullScreenPage((sender as FFImageLoading.Forms.CachedImage).Source);
            await Navigation.PushModalAsync(new NavigationPage(viewImageFullScreenPage));
        }

        async void OnPriceMatchImageTapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new PriceMatchPage());
        }

        void RemoveBtn_Clicked(object sender, EventArgs e)
        {
            // From 2, a tap gives 1 and hides the button, so this button cannot take the quantity
            // below 1.
            qty--;
            QtyLbL.Text = qty.ToString();
            if (qty <= 1)
            {
                RemoveBtn.IsVisible = false;
                RemoveBtn.IsEnabled = false;
            }

        }

        void AddBtn_Clicked(object sender, EventArgs e)
        {
            qty++;
            QtyLbL.Text = qty.ToString();
            // Any rise above 1, for example from 1 to 2, shows the remove button again.
            if (qty > 1)
            {
                RemoveBtn.IsVisible = true;
                RemoveBtn.IsEnabled = true;
            }
        }

        async void OnBuy(object sender, EventArgs e)
        {
            // When item is null, this uses vm.Item, the product loaded by the details command that
            // OnAppearing started.
            await AddToCartList(item ?? vm.Item);
            // Runs after the add finishes, so the badge picks up any line the cart refresh added.
            vm.CartitemCount = App.myCartList.Count;

        }
        private async void FavoriteTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await AddToWishList(item ?? vm.Item);
        }
        public async Task AddToWishList(Item value)
        {
            // Both checks must pass; otherwise the else branch opens the login page instead of
            // changing the wish list.
            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                // Toggles by id: a product already in App.myWishList is unfavourited, anything
                // else is added. If the list is null, the count comparison is false, so the add
                // branch runs.
                if (App.myWishList?.Where(w => w.Id == value.Id).ToList().Count > 0)
                {
                    try
                    {
                        IsBusy = true;
                        var response = await FavoriteManager.DefaultManager.UnFavouriteItemAsync(value.Id);
                        // On success the wish list is fetched again. A null response or an
                        // unsuccessful one goes to the error dialog.
                        if (response?.IsSubmittedSuccessfully == true)
                        {
                            await FavoriteManager.DefaultManager.GetWishListItemsAsync();
                        }
                        else
                        {
                            IsBusy = false;
                            // The message starts with a fixed two-language header and adds each
                            // non-empty server error on its own line. A null response or an empty
                            // error list gives just the header.
                            string errors = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                            foreach (var error in response?.Errors ?? Enumerable.Empty<string>())
                            {
                                if (!string.IsNullOrEmpty(error))
                                {
                                    errors += error + Environment.NewLine;
                                }
                            }
                            var errMsg = new SimpleDialogNoTitleInverse("DrariTra", errors);

                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(errMsg, true);
                            return;
                        }

                        IsBusy = false;
                    }
                    catch
                    {
                        // Exceptions are dropped here. Only the busy flag is reset and no dialog
                        // is shown.
                        IsBusy = false;
                    }

                }
                else
                {
                    try
                    {
                        IsBusy = true;
                        // The new favourite ties the current ClientId to the product id.
                        ClientFavoriteModel clientFavoriteModel = new ClientFavoriteModel { clientID = UserSettings.ClientId, itemID = value.Id };
                        var response = await FavoriteManager.DefaultManager.AddItemClientFavourite(clientFavoriteModel);
                        if (response?.IsSubmittedSuccessfully == true)
                        {
                            await FavoriteManager.DefaultManager.GetWishListItemsAsync();
                            IsBusy = false;
                        }
                        else
                        {
                            IsBusy = false;
                            string errors = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                            foreach (var error in response?.Errors ?? Enumerable.Empty<string>())
                            {
                                if (!string.IsNullOrEmpty(error))
                                {
                                    errors += error + Environment.NewLine;
                                }
                            }
                            var errMsg = new SimpleDialogNoTitleInverse("DrariTra", errors);

                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(errMsg, true);
                        }
                    }
                    catch
                    {
                        IsBusy = false;
                    }
                }
            }
            else
            {
                await Navigation.PushModalAsync(new NavigationPage(new LoginPage()));
            }
        }
        public async Task AddToCartList(Item value)
        {
            // This uses the same login gate as the wish list, with the login page as the fallback.
            if (UserSettings.IsLoggedUser && UserSettings.ClientId!=0)
            {

                // An existing order with a positive Id gets the new line added to it. A null order
                // or one with Id of zero or less falls through to creating a new order.
                if (App.Lastorder != null)
                {
                    if (App.Lastorder?.Id > 0)
                    {
                        using (new ActivityIndicatorScope(syncIndicator, true))
                        {
                            try
                            {
                                // If the product is already in the cart, nothing is added and the
                                // cart page opens, so the chosen quantity is ignored.
                                if (App.myCartList?.Where(c => c.Item.Id == value.Id).ToList()?.Count > 0)
                                {
                                    await Navigation.PushAsync(new CartListPage());
                                }
                                else
                                {
                                    // The new line carries the open order's id, the product's
                                    // current price and the selected quantity.
                                    OrderItemModel orderItemModel = new OrderItemModel() { orderID = App.Lastorder.Id, itemID = value.Id, itemPrice = value.ItemPrice, quantity = qty };
                                    // A mapper built here turns App.Lastorder into an OrderModel.
                                    // The new line is then appended to its orderItems and the
                                    // whole order is sent back through UpdateOrder, so the mapped
                                    // orderItems list must be non-null.
                                    AutoMapper.Mapper.Reset();
                                    var config = new AutoMapper.MapperConfiguration(cfg =>
                                    {
                                        cfg.CreateMap<Order, OrderModel>();
                                        cfg.CreateMap<OrderItem, OrderItemModel>();
                                    });
                                    var mapper = config.CreateMapper();
                                    var newLastOrder = mapper.Map<Order, OrderModel>(App.Lastorder);
                                    newLastOrder.orderItems.Add(orderItemModel);
                                    var response = await OrdersManager.DefaultManager.UpdateOrder(newLastOrder);
                                    if (response?.IsSubmittedSuccessfully == true)
                                    {
                                        // On success the cart items are fetched again from the
                                        // orders manager.
                                        await OrdersManager.DefaultManager.GetCartItems();
                                    }
                                    else
                                    {
                                        string errors = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                                        foreach (var error in response?.Errors ?? Enumerable.Empty<string>())
                                        {
                                            if (!string.IsNullOrEmpty(error))
                                            {
                                                errors += error + Environment.NewLine;
                                            }
                                        }
                                        var errMsg = new SimpleDialogNoTitleInverse("DrariTra", errors);

                                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(errMsg, true);
                                        return;
                                    }
                                }
                            }
                            catch
                            {
                                // Any exception while updating the open order shows a fixed
                                // two-language "couldn't add" message.
                                var errMsg = new SimpleDialogNoTitleInverse("DrariTra", "Sorry, We couldn't add this product to cart right now!" + Environment.NewLine + "عذرا ، لم نتمكن من إضافة هذا المنتج إلى عربة التسوق الآن!");
                                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(errMsg, true);

                                return;
                            }
                        }

                        // Returning here makes sure the new-order path below runs only when there
                        // is no usable last order.
                        return;
                    }
                }
                // ActivityIndicatorScope keeps syncIndicator active while the request runs and is
                // disposed when the using block ends.
                using (new ActivityIndicatorScope(syncIndicator, true))
                {
                    try
                    {
                        // The new order gets the client id, NotSubmitted status, payment method 0
                        // and a single line with the product's price and the selected quantity.
                        OrderModel orderModel = new OrderModel();
                        orderModel.clientID = UserSettings.ClientId;
                        orderModel.orderStatus = (int)OrderStatus.NotSubmitted;
                        orderModel.orderItems = new List<OrderItemModel>() { new OrderItemModel() { itemID = value.Id, itemPrice = value.ItemPrice, quantity = qty } };
                        orderModel.paymentMethod = 0;
                        var json = Newtonsoft.Json.JsonConvert.SerializeObject(orderModel);
                        var content = new ByteArrayContent(Encoding.UTF8.GetBytes(json));
                        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                        // The call is awaited but its result is not checked, so only an exception
                        // reaches the error dialog.
                        await OrdersManager.DefaultManager.AddOrder(orderModel);
                    }
                    catch
                    {
                        // Any exception while creating the order shows the same fixed two-language
                        // message as the update path.
                        var errMsg = new SimpleDialogNoTitleInverse("DrariTra", "Sorry, We couldn't add this product to cart right now!" + Environment.NewLine + "عذرا ، لم نتمكن من إضافة هذا المنتج إلى عربة التسوق الآن!");

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(errMsg, true);

                        return;
                    }
                }
            }
            else
            {
                await Navigation.PushModalAsync(new NavigationPage(new LoginPage()));
            }

        }
        async void ReviewTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Writing a review needs login as well. The review page receives only the product id
            // from itemView.
            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                await Navigation.PushAsync(new ReviewProductPage(itemView.Id));
            }
            else
            {
                await Navigation.PushModalAsync(new NavigationPage(new LoginPage()));
            }
        }
        /// <summary>
        /// Opens the search page on the current navigation stack.
        /// </summary>
        private async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }
        private async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Opens the cart list on the current navigation stack. This is the same page shown
            // when the product is already in the cart.
            await Navigation.PushAsync(new CartListPage());
        }
    }
}
