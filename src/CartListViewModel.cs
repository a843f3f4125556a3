/*
 * Backs a shopping-cart screen by copying the cart items, order totals and last order held in
 * static members of App into bindable properties, and by offering commands to change quantities,
 * delete items, apply a promo code and pick a voucher. Each change follows the same path:
 * App.Lastorder is mapped to an OrderModel, one field is edited, and the whole order is posted. A
 * successful call refetches the cart, and for quantity and delete changes also the vouchers, then
 * rebuilds the list with English or Arabic texts depending on layout direction. A voucher pick
 * flows from the SelectedVoucher setter through OnSelecteVoucherCommand into UpdateOrderVoucher,
 * which may release the order's current voucher before writing the new id. Failed calls show a
 * popup built from the server's error strings.
 */
using AutoMapper;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace draritra
{
    /// <summary>
    /// The only cart data read here comes from App.myCartList, App.OrderPrice, App.OrderDiscount
    /// and App.Lastorder, after OrdersManager.GetCartItems has been awaited; the view model keeps
    /// its own copies only for binding.
    /// </summary>
    public class CartListViewModel : ObservableObject

    {
        /// <summary>
        /// Used only to push the login page modally when a quantity change is tried without a
        /// logged-in client.
        /// </summary>
        private readonly INavigation _navigation;

        /// <summary>
        /// These three item commands expect the tapped OrderItem as their command parameter and
        /// pass it on after an as-cast.
        /// </summary>
        public ICommand RemoveProductFromCartListCommand { get; private set; }
        public ICommand AddItemQtyCommand { get; private set; }
        public ICommand RemoveItemQtyCommand { get; private set; }
        public ICommand OnApplyPromoCodeCommand { get; private set; }
        public ICommand OnSelecteVoucherCommand { get; private set; }
        public ICommand LoadDefaultDataCommand { get; private set; }

        double _totalPrice;
        double _totalDiscount;
        bool _IsBusy;
        bool _noCartitems;
        int _cartitemCount;
        ObservableCollection<OrderItem> _cartList;

        bool _isPromoCode;
        bool _isNoPromoCode;

        string _promoCode;

        /// <summary>
        /// The constructor ends by starting the first load, so the page fills itself without the
        /// caller doing anything more.
        /// </summary>
        public CartListViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;

            // The setter assigns IsNoPromoCode unconditionally, so this also sets IsNoPromoCode to
            // true even though _isPromoCode already starts false.
            IsPromoCode = false;

            LoadDefaultDataCommand = new Command(async () => await LoadData());

            RemoveProductFromCartListCommand = new Command((e) =>
            {
                OrderItem product = e as OrderItem;
                RemoveFromCartList(product);
            });
            AddItemQtyCommand = new Command((e) =>
            {
                OrderItem product = e as OrderItem;
                AddQtyToCartListItem(product);
            });
            RemoveItemQtyCommand = new Command((e) =>
            {
                OrderItem product = e as OrderItem;
                RemoveQtyFromCartListItem(product);
            });
            OnApplyPromoCodeCommand = new Command(async () => await AddPromoCode());
            OnSelecteVoucherCommand = new Command(async () => await UpdateOrderVoucher());
            // Run last, after every command is assigned, because loading sets SelectedVoucher,
            // whose setter may execute OnSelecteVoucherCommand. The async lambda is not awaited,
            // so the constructor returns before loading finishes.
            this.LoadDefaultDataCommand.Execute(null);
        }

        public ObservableCollection<OrderItem> CartList
        {
            get
            {
                return _cartList;
            }
            // The empty flag and the count are taken only when a collection is assigned, not if it
            // is changed in place later. LoadEnData and LoadArData always assign a fresh
            // collection for this reason. Count is read before storing, so the value must not be
            // null.
            set
            {
                if (value.Count > 0)
                {
                    IsNoCartItem = false;
                }
                else
                {
                    IsNoCartItem = true;
                }

                CartitemCount = value.Count;

                SetProperty(ref _cartList, value);
            }
        }
        /// <summary>
        /// Read live from UserSettings on every get; this class raises no change notice for it.
        /// </summary>
        public bool IsLoggedUser
        {
            get
            {
                return UserSettings.IsLoggedUser;
            }
        }

        ObservableCollection<ClientVoucher> _clientVoucher;
        ClientVoucher _selectedVoucher;

        public double Totalprice
        {
            get { return _totalPrice; }
            set { SetProperty(ref _totalPrice, value); }
        }
        public double TotalDiscount
        {
            get { return _totalDiscount; }
            set { SetProperty(ref _totalDiscount, value); }
        }
        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value); }
        }
        public bool IsNoCartItem
        {
            get { return _noCartitems; }
            set { SetProperty(ref _noCartitems, value); }
        }
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }
        /// <summary>
        /// Keeps IsNoPromoCode as the negation of this flag, so setting true makes IsNoPromoCode
        /// false, and setting false makes it true.
        /// </summary>
        public bool IsPromoCode
        {
            get => _isPromoCode;
            set
            {
                SetProperty(ref _isPromoCode, value);
                IsNoPromoCode = !IsPromoCode;
            }
        }
        public bool IsNoPromoCode
        {
            get => _isNoPromoCode;
            set => SetProperty(ref _isNoPromoCode, value);
        }
        public string PromoCode
        {
            get => _promoCode;
            set => SetProperty(ref _promoCode, value);
        }
        public ObservableCollection<ClientVoucher> ClientVoucher
        {
            get => _clientVoucher;
            set => SetProperty(ref _clientVoucher, value);
        }
        public ClientVoucher SelectedVoucher
        {
            get => _selectedVoucher;
            set
            {
                // Only a changed voucher that differs from the one already on App.Lastorder
                // triggers an order update, so the picker echoing a set back sends none.
                // GetClientVoucher sets this property to the order's current voucher after
                // loading, and that assignment compares equal, so loading alone does not send an
                // update.
                if (SetProperty(ref _selectedVoucher, value) && SelectedVoucher?.Id != ClientVoucher?.Where(v => v.Id == App.Lastorder.ClientVoucherID)?.FirstOrDefault()?.Id)
                {
                    // The command runs UpdateOrderVoucher without awaiting it, so the setter
                    // returns before the order update finishes.
                    OnSelecteVoucherCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Needs a logged-in user with a nonzero ClientId, otherwise the login page is pushed. The
        /// method is async void, so callers cannot await it; exceptions inside the try are
        /// swallowed and only IsBusy is reset.
        /// </summary>
        public async void AddQtyToCartListItem(OrderItem value)
        {
            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                try
                {
                    IsBusy = true;

                    // With an empty cart nothing is sent and IsBusy is simply lowered again.
                    if (App.myCartList.Count > 0)
                    {
                        // A new mapper is built on each call to copy App.Lastorder into a fresh
                        // OrderModel. Edits then change only the copy, and App.Lastorder is left
                        // alone.
                        Mapper.Reset();
                        var config = new MapperConfiguration(cfg =>
                        {
                            cfg.CreateMap<Order, OrderModel>();
                            cfg.CreateMap<OrderItem, OrderItemModel>();
                        });
                        IMapper iMapper = config.CreateMapper();
                        var source = iMapper.Map<Order, OrderModel>(App.Lastorder);

                        // Only the first order line whose itemID matches is raised by one, for
                        // example quantity 2 goes to 3 in the posted order. If no line matches,
                        // the order is posted unchanged.
                        foreach (OrderItemModel orderItem in source.orderItems)
                        {
                            if (orderItem.itemID == value.ItemID)
                            {
                                orderItem.quantity = orderItem.quantity + 1;
                                break;
                            }
                        }


                        OrderModelResponseModelBase response = await OrdersManager.DefaultManager.UpdateOrder(source);
                        // On success LoadData refetches cart and vouchers. Otherwise the non-empty
                        // server errors are joined one per line; a null response gives an empty
                        // message.
                        if (response?.IsSubmittedSuccessfully == true)
                        {
                            await LoadData();
                        }
                        else
                        {
                            IsBusy = false;
                            string message = "";
                            foreach (string error in response?.Errors ?? Enumerable.Empty<string>())
                            {
                                if (!string.IsNullOrEmpty(error))
                                    message += error + Environment.NewLine;
                            }
                            SimpleDialogNoTitleInverse dialog = new SimpleDialogNoTitleInverse("DrariTra", message);
                            await PopupNavigation.Instance.PushAsync(dialog, true);
                        }
                    }


                }
                catch
                {

                }


                IsBusy = false;
            }
            else
            {
                await _navigation.PushModalAsync(new NavigationPage(new LoginPage()));
            }

        }

        /// <summary>
        /// Mirrors AddQtyToCartListItem but lowers the matching line by one. IsBusy is reset in the
        /// catch as well as after the try.
        /// </summary>
        public async void RemoveQtyFromCartListItem(OrderItem value)
        {
            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                try
                {
                    IsBusy = true;

                    // The Quantity > 1 guard keeps this path from going below 1. For example 3
                    // becomes 2, but an item at 1 sends nothing, and removal goes through
                    // RemoveFromCartList instead.
                    if (App.myCartList.Count > 0 && value.Quantity > 1)
                    {
                        Mapper.Reset();
                        var config = new MapperConfiguration(cfg =>
                        {
                            cfg.CreateMap<Order, OrderModel>();
                            cfg.CreateMap<OrderItem, OrderItemModel>();
                        });
                        IMapper iMapper = config.CreateMapper();
                        var source = iMapper.Map<Order, OrderModel>(App.Lastorder);

                        foreach (OrderItemModel orderItem in source.orderItems)
                        {
                            if (orderItem.itemID == value.ItemID)
                            {
                                orderItem.quantity = orderItem.quantity - 1;
                                break;
                            }
                        }


                        OrderModelResponseModelBase response = await OrdersManager.DefaultManager.UpdateOrder(source);
                        if (response?.IsSubmittedSuccessfully == true)
                        {
                            await LoadData();
                        }
                        else
                        {
                            IsBusy = false;
                            string message = "";
                            foreach (string error in response?.Errors ?? Enumerable.Empty<string>())
                            {
                                if (!string.IsNullOrEmpty(error))
                                    message += error + Environment.NewLine;
                            }
                            SimpleDialogNoTitleInverse dialog = new SimpleDialogNoTitleInverse("DrariTra", message);
                            await PopupNavigation.Instance.PushAsync(dialog, true);
                        }
                    }
                    IsBusy = false;
                }
                catch
                {
                    IsBusy = false;
                }
            }
            else
            {
                await _navigation.PushModalAsync(new NavigationPage(new LoginPage()));
            }
        }
        /// <summary>
        /// Deletes by the order line's Id, not by ItemID as the quantity methods match, and has no
        /// login check of its own. On success the whole cart and voucher list are reloaded.
        /// </summary>
        public async void RemoveFromCartList(OrderItem value)
        {
            try
            {
                IsBusy = true;

                BooleanResponseModelBase response = await OrdersManager.DefaultManager.DeleteOrderItemAsync(value.Id);
                if (response?.IsSubmittedSuccessfully == true)
                {
                    await LoadData();
                    IsBusy = false;
                }
                else
                {
                    IsBusy = false;
                    // Starts with a bilingual fallback text; each non-empty server error follows it.
                    string message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                    foreach (string error in response?.Errors ?? Enumerable.Empty<string>())
                    {
                        if (!string.IsNullOrEmpty(error))
                            message += error + Environment.NewLine;
                    }
                    SimpleDialogNoTitleInverse dialog = new SimpleDialogNoTitleInverse("DrariTra", message);
                    await PopupNavigation.Instance.PushAsync(dialog, true);
                }

                IsBusy = false;
            }
            catch
            {
                IsBusy = false;
                string message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                SimpleDialogNoTitleInverse dialog = new SimpleDialogNoTitleInverse("DrariTra", message);
                await PopupNavigation.Instance.PushAsync(dialog, true);
            }
        }

        /// <summary>
        /// Rebuilds the list and totals from data already in App, with no server call, choosing
        /// texts the same way LoadData does.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo culture)
        {
            if (CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == UXDivers.Grial.LayoutDirection.Ltr)
            {
                LoadEnData();
            }
            else
            {
                LoadArData();
            }
        }
        /// <summary>
        /// The cart is fetched before the vouchers, and only then are the list and totals copied,
        /// so both fetches have finished before anything is shown.
        /// </summary>
        async Task LoadData()
        {
            await GetCartItems();
            await GetClientVoucher();

            // A left-to-right layout uses the English texts. Any other direction uses the Arabic
            // ones.
            if (CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == UXDivers.Grial.LayoutDirection.Ltr)
            {
                LoadEnData();
            }
            else
            {
                LoadArData();
            }
        }

        /// <summary>
        /// The items added are the same objects held in App.myCartList. Assigning the new
        /// collection through CartList refreshes the count and the empty flag.
        /// </summary>
        void LoadEnData()
        {
            ObservableCollection<OrderItem> cartList = new ObservableCollection<OrderItem>();


            foreach (var cartItem in App.myCartList)
            {
                cartList.Add(cartItem);
            }


            CartList = cartList;

            Totalprice = App.OrderPrice;
            TotalDiscount = App.OrderDiscount;
        }
        /// <summary>
        /// Builds the list the same way as LoadEnData once the text fields are swapped; the totals
        /// do not depend on language.
        /// </summary>
        void LoadArData()
        {
            ObservableCollection<OrderItem> cartList = new ObservableCollection<OrderItem>();


            foreach (var cartItem in App.myCartList)
            {
                var item = cartItem;
                // This writes to the OrderItem objects held in App.myCartList, not to copies: each
                // Arabic load copies the Arabic name, description and brand into Name, Description
                // and BrandName (the row shows Name), so loading it again gives the same texts.
                item.Item.Description = cartItem.Item.DescriptionAr;

                item.Item.Name = cartItem.Item.NameAr;

                item.Item.BrandName = cartItem.Item.BrandNameAr;

                cartList.Add(item);
            }


            CartList = cartList;

            Totalprice = App.OrderPrice;
            TotalDiscount = App.OrderDiscount;
        }
        /// <summary>
        /// Fetches only for a logged-in user with a nonzero ClientId. Otherwise App state is left
        /// as it is, and the later copy shows whatever it already holds. Errors are swallowed.
        /// </summary>
        public async Task GetCartItems()
        {
            try
            {
                if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
                {
                    IsBusy = true;
                    await OrdersManager.DefaultManager.GetCartItems();

                    IsBusy = false;
                }

            }
            catch
            {
                IsBusy = false;
            }
        }

        public async Task AddPromoCode()
        {
            // IsNullOrWhiteSpace already covers null and empty. Blank input shows a prompt and
            // returns before any server call and before IsBusy is raised.
            if (string.IsNullOrEmpty(PromoCode) || string.IsNullOrWhiteSpace(PromoCode))
            {
                SimpleDialogNoTitleInverse Nodialog = new SimpleDialogNoTitleInverse("DrariTra", "Please Enter Valid PromoCode!");
                await PopupNavigation.Instance.PushAsync(Nodialog, true);
                return;
            }
            try
            {
                IsBusy = true;
                var result = await VoucherManager.DefaultManager.AddPromoCode(PromoCode);
                // The returned voucher is added and selected. The SelectedVoucher setter then
                // attaches it to the order through UpdateOrderVoucher when its id differs from the
                // order's current voucher. IsPromoCode false switches the promo flags back.
                if (result?.Result != null)
                {
                    ClientVoucher.Add(result.Result);

                    SelectedVoucher = result.Result;
                    IsPromoCode = false;
                }
                // Checked even after a voucher was added, so a result with both a voucher and
                // errors keeps the voucher and still shows the errors. Unlike the other dialogs,
                // empty error strings are not skipped here.
                if (result?.Errors?.Count > 0)
                {
                    IsBusy = false;
                    string message = "";
                    foreach (string x in result?.Errors)
                    {
                        message += x + Environment.NewLine;
                    }
                    SimpleDialogNoTitleInverse Appdialog = new SimpleDialogNoTitleInverse("DrariTra", message);
                    await PopupNavigation.Instance.PushAsync(Appdialog, true);
                    return;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;

            }
        }

        /// <summary>
        /// Chooses among four cases from the order's current voucher id and the picked entry, where
        /// Id 0 is the placeholder entry for no voucher. A null SelectedVoucher matches none of the
        /// cases, so nothing is sent.
        /// </summary>
        public async Task UpdateOrderVoucher()
        {
            try
            {

                // Case one: the order has no voucher and no voucher is picked, so there is nothing
                // to send.
                if ((App.Lastorder?.ClientVoucherID == null || App.Lastorder?.ClientVoucherID <= 0) && SelectedVoucher?.Id == 0)
                {
                    return;
                }

                // Case two: the order has no voucher and a real one is picked, so its id is
                // written straight to the order.
                if (((App.Lastorder?.ClientVoucherID == null || App.Lastorder?.ClientVoucherID <= 0) && SelectedVoucher?.Id > 0))
                {
                    await UpdateOrder(SelectedVoucher.Id);

                    return;
                }

                // The order already has a voucher and a different real one is picked. If the
                // current one is marked ByAnotherSupplier, it is released through RemoveVoucher
                // before the picked id is written to the order; the release reloads the vouchers,
                // so the pick is kept and selected again from the new list.
                if ((App.Lastorder?.ClientVoucherID != null || App.Lastorder?.ClientVoucherID > 0) && SelectedVoucher?.Id > 0)
                {
                    var picked = SelectedVoucher;
                    if (ClientVoucher?.Where(v => v.Id == App.Lastorder?.ClientVoucherID)?.FirstOrDefault()?.Voucher?.ByAnotherSupplier == true)
                    {
                        await RemoveVoucher(App.Lastorder.ClientVoucherID.Value);
                    }
                    await UpdateOrder(picked.Id);
                    // Written to the field instead of the property, so the check in the setter is
                    // bypassed and OnSelecteVoucherCommand does not run again. If the picked id is
                    // missing from the reloaded list, the selection becomes null.
                    SetProperty(ref _selectedVoucher, ClientVoucher?.FirstOrDefault(v => v.Id == picked.Id), nameof(SelectedVoucher));

                    return;
                }

                // Case four: earlier returns leave only orders with a voucher id above 0 here. For
                // example, with voucher 7 on the order and the placeholder picked, 7 is released
                // when ByAnotherSupplier is set, and then null clears the order's voucher.
                if ((App.Lastorder?.ClientVoucherID != null || App.Lastorder?.ClientVoucherID > 0) && SelectedVoucher?.Id == 0)
                {
                    if (ClientVoucher?.Where(v => v.Id == App.Lastorder?.ClientVoucherID)?.FirstOrDefault()?.Voucher?.ByAnotherSupplier == true)
                    {
                        await RemoveVoucher(App.Lastorder.ClientVoucherID.Value);
                    }
                    await UpdateOrder(null);

                    return;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Posts a copy of App.Lastorder whose clientVoucherID is replaced, where null clears it.
        /// The reply is not read, and the cart is refetched either way. The voucher list is not
        /// reloaded here.
        /// </summary>
        public async Task UpdateOrder(int? clientVoucherId)
        {
            try
            {
                IsBusy = true;

                Mapper.Reset();
                var config = new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<Order, OrderModel>();
                    cfg.CreateMap<OrderItem, OrderItemModel>();
                });
                IMapper iMapper = config.CreateMapper();
                var source = iMapper.Map<Order, OrderModel>(App.Lastorder);


                source.clientVoucherID = clientVoucherId;

                await OrdersManager.DefaultManager.UpdateOrder(source);

                await OrdersManager.DefaultManager.GetCartItems();

                if (CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == UXDivers.Grial.LayoutDirection.Ltr)
                {
                    LoadEnData();
                }
                else
                {
                    LoadArData();
                }

                IsBusy = false;

            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// The list always restarts with the Id 0 placeholder, which UpdateOrderVoucher treats as
        /// no voucher, so that entry is present even when the fetch fails or the user is logged
        /// out.
        /// </summary>
        public async Task GetClientVoucher()
        {
            try
            {
                this.ClientVoucher = new ObservableCollection<ClientVoucher>()
                {
                    new ClientVoucher()
                    {
                        Id = 0,
                        Voucher = new Voucher()
                        {
                            Id = 0,
                            Title = "No Voucher"
                        }
                    }
                };

                if (UserSettings.IsLoggedUser)
                {
                    // A null App.myAccount also passes this test, since null is not equal to 0, so
                    // the fetch still runs.
                    if (App.myAccount?.id != 0)
                    {
                        IsBusy = true;

                        ClientVoucherListServiceResponse response = await VoucherManager.DefaultManager.GetClientVoucher();

                        if (response?.Result != null)
                        {
                            foreach (var clientVoucher in response?.Result)
                            {
                                this.ClientVoucher.Add(clientVoucher);
                            }
                            // Selects the entry whose Id equals the order's voucher id. A null id
                            // matches nothing, not even the placeholder, so the selection becomes
                            // null. The setter compares with the same lookup, so this assignment
                            // never starts an order update. If the result is null, the previous
                            // selection stays.
                            SelectedVoucher = ClientVoucher?.Where(v => v.Id == App.Lastorder.ClientVoucherID)?.FirstOrDefault();
                        }
                        IsBusy = false;
                    }

                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Releases a voucher from the order by client voucher id. On success the voucher list is
        /// reloaded, which also reselects the order's voucher. IsBusy is lowered at the end, even
        /// when UpdateOrderVoucher goes on to raise it again in UpdateOrder.
        /// </summary>
        public async Task RemoveVoucher(int clientVoucherId)
        {
            try
            {
                IsBusy = true;

                ClientVoucherModelResponseModelBase response = await VoucherManager.DefaultManager.RemoveOrderVoucherAsync(clientVoucherId);

                if (response?.IsSubmittedSuccessfully == true)
                {
                    await GetClientVoucher();

                }
                else
                {
                    IsBusy = false;
                    string message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                    foreach (string error in response?.Errors ?? Enumerable.Empty<string>())
                    {
                        if (!string.IsNullOrEmpty(error))
                            message += error + Environment.NewLine;
                    }
                    SimpleDialogNoTitleInverse dialog = new SimpleDialogNoTitleInverse("DrariTra", message);
                    await PopupNavigation.Instance.PushAsync(dialog, true);
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;

            }
        }
    }
}
