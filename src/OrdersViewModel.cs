/*
 * Turns the signed-in client's orders, or a single order fetched by id, into display-ready view
 * models for an order screen, and opens order, product and review pages when the user taps. A load
 * command fills _myOrders from the orders manager. LoadData then sets IsNoOrders and CartitemCount
 * and picks a left-to-right or right-to-left builder from the current culture's layout direction.
 * Each builder maps every Order and its OrderItems into OrderViewModel and ItemViewModel objects
 * and replaces Orders with one new list. A culture change re-runs LoadData on the cached orders
 * without fetching again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    public class OrdersViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        /// <summary>
        /// Raw result of the latest load, which both builders and LoadData read. It is never null:
        /// every assignment in this class gives it a list, so LoadData can read Count without a
        /// check.
        /// </summary>
        private List<Order> _myOrders = new List<Order>();
        private List<OrderViewModel> _orders;
        private int _cartitemCount;
        private bool _isBusy;
        private List<double> _orderPrices;
        private bool _isNoOrders;

        /// <summary>
        /// OrderSelectedCommand expects an OrderViewModel parameter, while ItemSelectedCommand and
        /// ReviewItemCommand expect an ItemViewModel. A parameter of any other type becomes null
        /// through the as cast.
        /// </summary>
        public ICommand OrderSelectedCommand { get; private set; }
        public ICommand ItemSelectedCommand { get; private set; }
        public ICommand ReviewItemCommand { get; private set; }
        /// <summary>
        /// Only one of these two load commands is set, depending on which constructor ran. The
        /// other stays null.
        /// </summary>
        public ICommand GetMyOrdersCommand { get; private set; }
        public ICommand GetOrderDetailsCommand { get; private set; }

        /// <summary>
        /// List-mode constructor. It wires GetMyOrdersCommand but loads nothing itself, so Orders
        /// stays null and IsNoOrders stays false until that command runs.
        /// </summary>
        public OrdersViewModel(INavigation navigation) : base(true)
        {
            // Snapshot of the cart size at construction. LoadData reads it again on every rebuild.
            CartitemCount = App.myCartList.Count;
            _navigation = navigation;
            OrderSelectedCommand = new Command(e => {

                var item = e as OrderViewModel;
                GoToOrder(item);
            });

            ItemSelectedCommand = new Command(e => {

                var item = e as ItemViewModel;
                GoToItem(item);
            });

            ReviewItemCommand = new Command(e => {

                var item = e as ItemViewModel;
                ReviewItemItem(item);
            });

            GetMyOrdersCommand = new Command(async () => {
                await LoadMyOrders();
            });
        }

        /// <summary>
        /// Detail-mode constructor. orderId is captured by the GetOrderDetailsCommand lambda, so
        /// every run of the command fetches that same order again. GetMyOrdersCommand is left null.
        /// </summary>
        public OrdersViewModel(INavigation navigation,int orderId) : base(true)
        {
            CartitemCount = App.myCartList.Count;
            _navigation = navigation;
            OrderSelectedCommand = new Command(e => {

                var item = e as OrderViewModel;
                GoToOrder(item);
            });

            ItemSelectedCommand = new Command(e => {

                var item = e as ItemViewModel;
                GoToItem(item);
            });

            ReviewItemCommand = new Command(e => {

                var item = e as ItemViewModel;
                ReviewItemItem(item);
            });

            GetOrderDetailsCommand = new Command(async () => {
                await LoadOrderDetail(orderId);
            });
        }

        public List<double> OrderPrices
        {
            get { return _orderPrices; }
            set { SetProperty(ref _orderPrices, value); }
        }

        public List<OrderViewModel> Orders
        {
            get { return _orders; }
            set { SetProperty(ref _orders, value); }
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

        public bool IsNoOrders
        {
            get { return _isNoOrders; }
            set { SetProperty(ref _isNoOrders, value); }
        }

        /// <summary>
        /// Pushes the detail page for the tapped order. value is passed on as is, null included.
        /// Any exception from the page constructor or the push is caught and dropped, leaving the
        /// user on this page. Because the method is async void, callers cannot await it or see its
        /// failures.
        /// </summary>
        public async void GoToOrder(OrderViewModel value)
        {
            try
            {
                await _navigation.PushAsync(new OrderDetailsPage(value));
            }
            catch { }
        }

        public async void GoToItem(ItemViewModel value)
        {
            try
            {
                if (value != null)
                {
                    // Only the Id is copied into a fresh ItemView, so the product page is handed
                    // the id and none of the name or price shown in this list.
                    ItemView item = new ItemView() { Id = value.Id };
                    await _navigation.PushAsync(new ProductDetailPage(item, true));
                }
            }
            catch { }
        }

        public async void ReviewItemItem(ItemViewModel value)
        {
            try
            {
                if (value != null)
                {
                    // Opens the review page by item id. Nothing here checks ShowReview, so any
                    // non-null item passed in gets the page.
                    await _navigation.PushAsync(new ReviewProductPage(value.Id));
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetches all orders for UserSettings.ClientId. IsBusy is cleared and LoadData runs on
        /// both the success path and the exception path, so the busy indicator never stays on and
        /// the empty-state flag is always recomputed.
        /// </summary>
        public async Task LoadMyOrders()
        {
            try
            {
                IsBusy = true;
                OrderListServiceResponse myOrders = await OrdersManager.DefaultManager.GetClientOrder(UserSettings.ClientId);

                // A null response or null result leaves _myOrders as it was, empty on a first load.
                if (myOrders != null && myOrders.result != null)
                {
                    // A non-empty result is taken as is, and an empty one is swapped for a fresh
                    // list. Either way _myOrders ends up holding the returned orders or nothing.
                    _myOrders = (myOrders?.result?.Count > 0) ? myOrders?.result : new List<Order>();
                }
                IsBusy = false;
                LoadData();
            }
            catch (Exception ex)
            {
                // A failed fetch shows the empty state rather than old orders, because _myOrders
                // is cleared before LoadData runs.
                _myOrders = new List<Order>();
                IsBusy = false;
                LoadData();
            }
        }

        /// <summary>
        /// Detail-mode load. _myOrders is rebuilt from scratch on every call, so it holds exactly
        /// one order when the response carries a result and none otherwise. The builders then
        /// produce a one-element Orders list or an empty one.
        /// </summary>
        public async Task LoadOrderDetail(int OrderId)
        {
            try
            {
                IsBusy = true;
                OrderServiceResponse myOrder = await OrdersManager.DefaultManager.GetOrderById(OrderId);
                _myOrders = new List<Order>();
                if (myOrder != null && myOrder.result != null)
                {
                    _myOrders.Add(myOrder?.result);
                }
                IsBusy = false;
                LoadData();
            }
            catch (Exception ex)
            {
                _myOrders = new List<Order>();
                IsBusy = false;
                LoadData();
            }
        }

        /// <summary>
        /// Rebuilds the labels and item names from the cached _myOrders for the new culture. No
        /// server call is made, so Orders still reflects the data from the last load.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo culture)
        {
            LoadData();
        }

        /// <summary>
        /// Shows _myOrders, which is empty until a load assigns it.
        /// </summary>
        private void LoadData()
        {
            if(_myOrders.Count > 0)
            {
                IsNoOrders = false;
            }
            else
            {
                IsNoOrders = true;
            }
            CartitemCount = App.myCartList.Count;
            // Only Ltr selects LoadEnData; any other direction value falls through to LoadArData.
            if (CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == LayoutDirection.Ltr)
            {
                LoadEnData();
            }
            else
            {
                LoadArData();
            }
        }

        /// <summary>
        /// Left-to-right builder. Item names come from Name here, while LoadArData uses NameAr.
        /// </summary>
        private void LoadEnData()
        {
            try
            {
                List<OrderViewModel> OrderList = new List<OrderViewModel>();
                OrderViewModel order = new OrderViewModel();
                OrderPrices = new List<double>();
                // Orders keep the sequence of _myOrders, which is the sequence the service
                // returned.
                foreach (Order _myorder in _myOrders)
                {
                    // The date uses the custom pattern MMM dd,yyyy under the current culture: the
                    // month abbreviation follows the app language, and there is no space after the
                    // comma. Icon is the IconName of the first item that has one, or null when
                    // none do. Status maps each known OrderStatus value to a resource string, and
                    // an unknown value gives an empty string. StatusIcon has an image link for
                    // Submitted through Delivered and is empty for NotSubmitted, Request and
                    // anything else. A null TotalPaid or TotalDiscount shows as 0.
                    OrderViewModel innerOrder = new OrderViewModel()
                    {
                        Id = _myorder.Id,
                        OrderNum = "No. " + _myorder.OrderNumber,
                        Orderdate = "Booked on " + _myorder.LastUpdatedDate.ToString("MMM dd,yyyy"),
                        Icon = _myorder.OrderItems.Where(o => o.Item.IconName != null).Select(o => o.Item.IconName).FirstOrDefault(),
                        Status = _myorder.OrderStatus == (int)OrderStatus.NotSubmitted ? Resx.AppResources.StringNotSubmitted : _myorder.OrderStatus == (int)OrderStatus.Submitted ? Resx.AppResources.StringOrderPlaced : _myorder.OrderStatus == (int)OrderStatus.Confirmed ? Resx.AppResources.StringConfirmed : _myorder.OrderStatus == (int)OrderStatus.InShipping ? Resx.AppResources.StringInShipping : _myorder.OrderStatus == (int)OrderStatus.Shipped ? Resx.AppResources.StringShipped : _myorder.OrderStatus == (int)OrderStatus.Delivered ? Resx.AppResources.StringDelivered : _myorder.OrderStatus == (int)OrderStatus.Request ? Resx.AppResources.StringRequest : "",
                        StatusIcon = _myorder.OrderStatus == (int)OrderStatus.NotSubmitted ? "" : _myorder.OrderStatus == (int)OrderStatus.Submitted ? ("https://shopweb.example/assets/EmailTemplateImages/OrderPlaced.png") : _myorder.OrderStatus == (int)OrderStatus.Confirmed ? ("https://shopweb.example/assets/EmailTemplateImages/OrderConfirmed.png") : _myorder.OrderStatus == (int)OrderStatus.InShipping ? ("https://shopweb.example/assets/EmailTemplateImages/InShipping.png") : _myorder.OrderStatus == (int)OrderStatus.Shipped ? ("https://shopweb.example/assets/EmailTemplateImages/Shipped.png") : _myorder.OrderStatus == (int)OrderStatus.Delivered ? ("https://shopweb.example/assets/EmailTemplateImages/Delivered.png") : "",
                        OrderPrice = _myorder.TotalPaid == null ? 0 : (double)_myorder.TotalPaid,
                        Discount = _myorder.TotalDiscount == null ? 0 : (double)_myorder.TotalDiscount,
                        OrderItems = new List<ItemViewModel>()
                    };
                    order = innerOrder;
                    List<ItemViewModel> itemlst = new List<ItemViewModel>();
                    // OrderItems is enumerated here and in the Icon query above. If it, or any
                    // item's Item, is null, the exception jumps to the catch and the whole rebuild
                    // is abandoned.
                    foreach (OrderItem _item in _myorder.OrderItems)
                    {
                        // Price is a line total, not a unit price: ItemPrice times Quantity, so
                        // 12.5 with quantity 3 gives 37.5. A null ItemPrice gives 0 whatever the
                        // quantity.
                        ItemViewModel innerItem = new ItemViewModel()
                        {
                            Id = _item.Item.Id,
                            Name = _item.Item.Name,
                            ItemQty = _item.Quantity,
                            Price = _item.Item.ItemPrice == null ? 0 : (double)_item.Item.ItemPrice * _item.Quantity,
                        };
                        // Only lines of delivered orders offer a review, which is the page
                        // ReviewItemCommand opens.
                        if (_myorder.OrderStatus == (int)OrderStatus.Delivered)
                        {
                            innerItem.ShowReview = true;
                        }
                        itemlst.Add(innerItem);
                    }
                    // The built item list replaces the empty placeholder set in the initializer
                    // before the order is added.
                    order.OrderItems = itemlst;
                    OrderList.Add(order);
                }
                // Orders is assigned only after every order has converted, so bindings are handed
                // a complete list in one assignment and never a partial one.
                Orders = OrderList;
            }
            catch
            {
                // On any failure Orders keeps its previous value while IsNoOrders turns true, so
                // the empty state can show even when _myOrders has entries.
                IsNoOrders = true;
            }
        }
        /// <summary>
        /// Right-to-left builder. It mirrors LoadEnData except that the Arabic text is appended
        /// after the value and item names come from NameAr.
        /// </summary>
        private void LoadArData()
        {
            try
            {
                List<OrderViewModel> OrderList = new List<OrderViewModel>();
                OrderViewModel order = new OrderViewModel();
                OrderPrices = new List<double>();
                foreach (Order _myorder in _myOrders)
                {
                    OrderViewModel innerOrder = new OrderViewModel()
                    {
                        Id = _myorder.Id,
                        OrderNum = _myorder.OrderNumber + "رقم .",
                        Orderdate = _myorder.LastUpdatedDate.ToString("MMM dd,yyyy") + "حجز فى ",
                        Icon = _myorder.OrderItems.Where(o => o.Item.IconName != null).Select(o => o.Item.IconName).FirstOrDefault(),
                        Status = _myorder.OrderStatus == (int)OrderStatus.NotSubmitted ? Resx.AppResources.StringNotSubmitted : _myorder.OrderStatus == (int)OrderStatus.Submitted ? Resx.AppResources.StringOrderPlaced : _myorder.OrderStatus == (int)OrderStatus.Confirmed ? Resx.AppResources.StringConfirmed : _myorder.OrderStatus == (int)OrderStatus.InShipping ? Resx.AppResources.StringInShipping : _myorder.OrderStatus == (int)OrderStatus.Shipped ? Resx.AppResources.StringShipped : _myorder.OrderStatus == (int)OrderStatus.Delivered ? Resx.AppResources.StringDelivered : _myorder.OrderStatus == (int)OrderStatus.Request ? Resx.AppResources.StringRequest : "",
                        StatusIcon = _myorder.OrderStatus == (int)OrderStatus.NotSubmitted ? "" : _myorder.OrderStatus == (int)OrderStatus.Submitted ? ("https://shopweb.example/assets/EmailTemplateImages/OrderPlaced.png") : _myorder.OrderStatus == (int)OrderStatus.Confirmed ? ("https://shopweb.example/assets/EmailTemplateImages/OrderConfirmed.png") : _myorder.OrderStatus == (int)OrderStatus.InShipping ? ("https://shopweb.example/assets/EmailTemplateImages/InShipping.png") : _myorder.OrderStatus == (int)OrderStatus.Shipped ? ("https://shopweb.example/assets/EmailTemplateImages/Shipped.png") : _myorder.OrderStatus == (int)OrderStatus.Delivered ? ("https://shopweb.example/assets/EmailTemplateImages/Delivered.png") : "",
                        OrderPrice = _myorder.TotalPaid == null ? 0 : (double)_myorder.TotalPaid,
                        Discount = _myorder.TotalDiscount == null ? 0 : (double)_myorder.TotalDiscount,
                        OrderItems = new List<ItemViewModel>()
                    };
                    order = innerOrder;
                    List<ItemViewModel> itemlst = new List<ItemViewModel>();
                    foreach (OrderItem _item in _myorder.OrderItems)
                    {
                        // Name comes from NameAr here, so an item with no Arabic name carries no
                        // name in this layout even if its Name is set.
                        ItemViewModel innerItem = new ItemViewModel()
                        {
                            Id = _item.Item.Id,
                            Name = _item.Item.NameAr,
                            ItemQty = _item.Quantity,
                            Price = _item.Item.ItemPrice == null ? 0 : (double)_item.Item.ItemPrice * _item.Quantity,
                        };
                        if (_myorder.OrderStatus == (int)OrderStatus.Delivered)
                        {
                            innerItem.ShowReview = true;
                        }
                        itemlst.Add(innerItem);
                    }
                    order.OrderItems = itemlst;
                    OrderList.Add(order);
                }
                // Same all-or-nothing replacement as the left-to-right builder.
                Orders = OrderList;
            }
            catch
            {
                // Same outcome on failure as the left-to-right builder: previous Orders kept,
                // IsNoOrders set.
                IsNoOrders = true;
            }
        }
    }

    /// <summary>
    /// Plain data holder for one row of the order list. OrderNum and Orderdate hold full localized
    /// labels rather than raw values. It raises no change notifications, so the screen only picks
    /// up new values when Orders itself is reassigned.
    /// </summary>
    public class OrderViewModel
    {
        public int Id { get; set; }
        public string OrderNum { get; set; }
        public string Orderdate { get; set; }
        public string Icon { get; set; }
        public string Status { get; set; }
        public string StatusIcon { get; set; }
        public double OrderPrice { get; set; }
        public double Discount { get; set; }
        public List<ItemViewModel> OrderItems { get; set; }
    }

    /// <summary>
    /// One order line. Price is the line total computed by the builders (unit price times ItemQty),
    /// and ShowReview is true only for lines of delivered orders.
    /// </summary>
    public class ItemViewModel
    {
        public int Id { get; set; }
        public double ItemQty { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
        public bool ShowReview { get; set; }
    }
}
