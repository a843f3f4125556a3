/*
 * Keeps the wish-list screen's state in bindable properties and drives it through three commands
 * whose async bodies run as unawaited Command actions. LoadData asks FavoriteManager for the list
 * only for a logged-in client with a non-zero ClientId, then always rebuilds WishList from the
 * shared App.myWishList and re-reads the cart count from App.myCartList. RemoveFromWishList
 * reloads through LoadData after a successful unfavourite. AddToCartList either opens login or the
 * cart page, or extends App.Lastorder or creates a new order through OrdersManager, then re-reads
 * the cart count. IsBusy is set before each server call and cleared on every path; server errors
 * go to a popup through ShowErrors.
 */
using AutoMapper;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the wish-list screen: the client's favourites from the server, removing one, and
    /// adding one to the cart.
    /// </summary>
    public class WishListViewModel : ObservableObject
    {
        private readonly INavigation _navigation;

        public ICommand LoadWishListCommand { get; private set; }
        public ICommand RemoveProductToWishListCommand { get; private set; }
        public ICommand AddProductToCartListCommand { get; private set; }

        ObservableCollection<Item> _wishList;
        bool _isNoWishItem;
        bool _isBusy;
        int _cartitemCount;

        public WishListViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;
            CartitemCount = App.myCartList.Count;
            LoadWishListCommand = new Command(async () => await LoadData());
            RemoveProductToWishListCommand = new Command(async (e) => await RemoveFromWishList(e as Item));
            AddProductToCartListCommand = new Command(async (e) => await AddToCartList(e as Item));
            // Loading starts here without being awaited, so the constructor returns while the
            // request is still running, with IsBusy already true because LoadData sets it before
            // its first await.
            LoadWishListCommand.Execute(null);
        }

        public ObservableCollection<Item> WishList
        {
            get { return _wishList; }
            set
            {
                SetProperty(ref _wishList, value);
                // Derived on every assignment: a null or empty collection sets IsNoWishItem to
                // true, and one with 3 items sets it to false.
                IsNoWishItem = value == null || value.Count == 0;
            }
        }

        public bool IsNoWishItem
        {
            get { return _isNoWishItem; }
            set { SetProperty(ref _isNoWishItem, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value); }
        }

        async Task LoadData()
        {
            IsBusy = true;
            // A guest or a ClientId of 0 skips the request, but WishList is still rebuilt below
            // from whatever App.myWishList holds; when that is null an empty list is used, so
            // IsNoWishItem becomes true.
            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                await FavoriteManager.DefaultManager.GetWishListItemsAsync();
            }
            WishList = new ObservableCollection<Item>(App.myWishList ?? new List<Item>());
            CartitemCount = App.myCartList.Count;
            IsBusy = false;
        }

        async Task RemoveFromWishList(Item value)
        {
            if (value == null)
                return;
            IsBusy = true;
            var response = await FavoriteManager.DefaultManager.UnFavouriteItemAsync(value.Id);
            // A null response counts as failure. On success IsBusy is left to LoadData, which sets
            // it true again and clears it at its end; only the failure branch clears it here.
            if (response?.IsSubmittedSuccessfully == true)
            {
                await LoadData();
            }
            else
            {
                // Cleared before awaiting the popup, so the busy state ends while the dialog is
                // still open.
                IsBusy = false;
                await ShowErrors(response?.Errors);
            }
        }

        /// <summary>
        /// As the product cards do: an item already in the cart opens the cart; otherwise it is
        /// appended to the open cart order, or a new cart order is made for it.
        /// </summary>
        async Task AddToCartList(Item value)
        {
            if (value == null)
                return;
            // A guest gets the login page as a modal and IsBusy is never touched.
            if (!(UserSettings.IsLoggedUser && UserSettings.ClientId != 0))
            {
                await _navigation.PushModalAsync(new NavigationPage(new LoginPage()));
                return;
            }
            // Matched on the cart line's Item.Id, skipping lines with no Item. If App.myCartList
            // is null the comparison is null > 0, which is false, so the item goes on to be added.
            if (App.myCartList?.Where(c => c.Item?.Id == value.Id).ToList().Count > 0)
            {
                await _navigation.PushAsync(new CartListPage());
                return;
            }
            IsBusy = true;
            try
            {
                // A null Lastorder or an Id of 0 takes the branch that creates a new order.
                if (App.Lastorder?.Id > 0)
                {
                    Mapper.Reset();
                    var config = new MapperConfiguration(cfg =>
                    {
                        cfg.CreateMap<Order, OrderModel>();
                        cfg.CreateMap<OrderItem, OrderItemModel>();
                    });
                    // The last order is mapped into an OrderModel copy, and the new line (quantity
                    // 1 at the item's ItemPrice) is added to that copy's orderItems before the
                    // whole order is sent as an update.
                    var order = config.CreateMapper().Map<Order, OrderModel>(App.Lastorder);
                    order.orderItems.Add(new OrderItemModel { orderID = App.Lastorder.Id, itemID = value.Id, itemPrice = value.ItemPrice, quantity = 1 });
                    var response = await OrdersManager.DefaultManager.UpdateOrder(order);
                    if (response?.IsSubmittedSuccessfully == true)
                        await OrdersManager.DefaultManager.GetCartItems();
                    else
                        await ShowErrors(response?.Errors);
                }
                else
                {
                    // The result of AddOrder is not checked here; only an exception reaches the
                    // popup in the catch.
                    await OrdersManager.DefaultManager.AddOrder(new OrderModel
                    {
                        clientID = UserSettings.ClientId,
                        orderStatus = (int)OrderStatus.NotSubmitted,
                        paymentMethod = (int)Payment.Cash,
                        orderItems = new List<OrderItemModel> { new OrderItemModel { itemID = value.Id, itemPrice = value.ItemPrice, quantity = 1 } }
                    });
                }
            }
            catch
            {
                await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", "Sorry, We couldn't add this product to cart right now!" + Environment.NewLine + "عذرا ، لم نتمكن من إضافة هذا المنتج إلى عربة التسوق الآن!"));
            }
            // Re-read on every path, including after a failure or a caught exception.
            CartitemCount = App.myCartList.Count;
            IsBusy = false;
        }

        static async Task ShowErrors(List<string> errors)
        {
            string message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
            // A null list adds nothing, and null or empty entries are skipped. Example: ["", "Out
            // of stock"] shows the two header lines followed by "Out of stock".
            foreach (string error in errors ?? new List<string>())
            {
                if (!string.IsNullOrEmpty(error))
                    message += error + Environment.NewLine;
            }
            await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", message), true);
        }
    }
}
