/*
 * Drives a category's product list, given its products and title at construction. Setting
 * SortIndex reorders Products by price. The tap command pushes the details page, and the wish-list
 * and cart commands first send a guest to a modal login. The wish-list toggle and the cart add go
 * through FavoriteManager and OrdersManager, then reload the App lists that later checks and the
 * cart badge read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.Manager;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs a category's product list: the products sorted by the price picker, a tap opens the
    /// details, the heart and cart icons add the product for a logged-in client.
    /// </summary>
    public class ItemsViewModel : ObservableObject
    {
        private readonly INavigation _navigation;

        public ICommand ItemSelectedCommand { get; private set; }
        public ICommand AddProductToCartListCommand { get; private set; }
        public ICommand AddProductToWishListCommand { get; private set; }
        public ICommand LoadCartItemsCommand { get; private set; }

        public ItemsViewModel(INavigation navigation, List<Item> products, string categoryName) : base(true)
        {
            _navigation = navigation;
            Products = products;
            CategoryName = categoryName;
            ItemSelectedCommand = new Command(async item => await _navigation.PushAsync(new ProductDetailPage(item as Item)));
            AddProductToCartListCommand = new Command(async item => await AddToCartList(item as Item));
            AddProductToWishListCommand = new Command(async item => await AddToWishList(item as Item));
            // Copies the stored cart count into the badge, without a server call.
            LoadCartItemsCommand = new Command(() => CartitemCount = UserSettings.CartCount);
        }

        List<Item> _products;
        public List<Item> Products
        {
            get { return _products; }
            set { SetProperty(ref _products, value); }
        }

        string _categoryName;
        public string CategoryName
        {
            get { return _categoryName; }
            set { SetProperty(ref _categoryName, value); }
        }

        /// <summary>
        /// The sort picker: 0 sorts by price low to high, 1 high to low.
        /// </summary>
        int _sortIndex = -1;
        /// <summary>
        /// _sortIndex starts at -1 (no choice), so a first pick of 0 still counts as a change and
        /// sorts. Each sort builds a new list and ranks a null price as 0: prices 30, null, 10 give
        /// null, 10, 30 for index 0 and 30, 10, null for index 1. Any other index leaves the order
        /// as it is, and a list later assigned to Products keeps its own order until SortIndex
        /// changes.
        /// </summary>
        public int SortIndex
        {
            get { return _sortIndex; }
            set
            {
                if (SetProperty(ref _sortIndex, value) && Products != null)
                {
                    if (value == 0)
                        Products = Products.OrderBy(i => i.ItemPrice ?? 0).ToList();
                    else if (value == 1)
                        Products = Products.OrderByDescending(i => i.ItemPrice ?? 0).ToList();
                }
            }
        }

        int _cartitemCount;
        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value); }
        }

        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// Adds or removes the product in the client's wish list; a guest is sent to log in.
        /// </summary>
        async Task AddToWishList(Item item)
        {
            if (!(UserSettings.IsLoggedUser && UserSettings.ClientId != 0))
            {
                await _navigation.PushModalAsync(new NavigationPage(new LoginPage()));
                return;
            }
            IsBusy = true;
            // A missing wish list counts as not containing the product, so the product is added; a
            // match by Id removes it instead.
            if (App.myWishList?.Any(w => w.Id == item.Id) == true)
                await FavoriteManager.DefaultManager.UnFavouriteItemAsync(item.Id);
            else
                await FavoriteManager.DefaultManager.AddItemClientFavourite(new ClientFavoriteModel { clientID = UserSettings.ClientId, itemID = item.Id });
            // Reloads the wish list so the next toggle sees this change.
            await FavoriteManager.DefaultManager.GetWishListItemsAsync();
            IsBusy = false;
        }

        /// <summary>
        /// Adds one of the product to the open cart order, or starts one; a product already in
        /// the cart opens the cart, a guest is sent to log in.
        /// </summary>
        async Task AddToCartList(Item item)
        {
            if (!(UserSettings.IsLoggedUser && UserSettings.ClientId != 0))
            {
                await _navigation.PushModalAsync(new NavigationPage(new LoginPage()));
                return;
            }
            // A product already on a cart line is never added twice; the cart page opens instead.
            if (App.myCartList?.Any(c => c.Item?.Id == item.Id) == true)
            {
                await _navigation.PushAsync(new CartListPage());
                return;
            }
            IsBusy = true;
            var line = new OrderItemModel { itemID = item.Id, itemPrice = item.ItemPrice, quantity = 1 };
            // An open order with a server id gets the line appended to its full item list and is
            // sent back whole, then the cart is reloaded. Without such an order, a new unsubmitted
            // cash order holding only this line is created.
            if (App.Lastorder?.Id > 0)
            {
                // The mapper copies the cached Order and its items into the request models, so the
                // existing lines go back to the server together with the new one.
                var mapper = new AutoMapper.MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<Order, OrderModel>();
                    cfg.CreateMap<OrderItem, OrderItemModel>();
                }).CreateMapper();
                var order = mapper.Map<Order, OrderModel>(App.Lastorder);
                line.orderID = App.Lastorder.Id;
                order.orderItems.Add(line);
                await OrdersManager.DefaultManager.UpdateOrder(order);
                await OrdersManager.DefaultManager.GetCartItems();
            }
            else
            {
                await OrdersManager.DefaultManager.AddOrder(new OrderModel
                {
                    clientID = UserSettings.ClientId,
                    orderStatus = (int)OrderStatus.NotSubmitted,
                    orderItems = new List<OrderItemModel> { line },
                    paymentMethod = (int)Payment.Cash
                });
            }
            // Reads App.myCartList as the manager calls above left it.
            CartitemCount = App.myCartList.Count;
            IsBusy = false;
        }
    }
}
