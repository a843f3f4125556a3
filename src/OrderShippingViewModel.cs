/*
 * Runs checkout for the open cart order cached in App.Lastorder. On construction it copies the
 * cart count and price from App and starts LoadData, which fetches countries and the client's
 * default shipping address, fills the form and picks the matching country and city.
 * SaveShippingData validates and posts the form, prices shipping from the order's weight and a
 * rate request, and reloads the cart total. The three pay commands save first unless a save
 * already succeeded, then map App.Lastorder to an OrderModel: cash submits it, while card and Valu
 * push their payment pages with it.
 */
using AutoMapper;
using Refit;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the checkout screen: the shipping data of the open cart order (filled from the
    /// client's default address), its shipping fee from the order's weight and the rate service,
    /// and the payment: cash submits the order, card (CIB) and Valu open their payment pages.
    /// </summary>
    public class OrderShippingViewModel : ObservableObject
    {
        private readonly INavigation _navigation;

        public ICommand LoadDefaultDataCommand { get; private set; }
        public ICommand SaveShippingDataCommand { get; private set; }
        public ICommand PayCashCommand { get; private set; }
        public ICommand PayCardCommand { get; private set; }
        public ICommand PayValuCommand { get; private set; }

        /// <summary>
        /// _saved turns true after the first accepted save and stays true. _shippingDataId keeps
        /// the id the server returned, so later saves send it back.
        /// </summary>
        bool _isBusy, _errorMsgVisible, _setDefaultAddress = true, _saved;
        int _cartitemCount;
        string _firstName, _lastName, _countryPrefix, _contactPhone, _secondContactPhone, _address, _landMarks, _zipCode, _errorMsg;
        double _shippingFees, _totalPrice;
        List<Country> _countries;
        Country _selectedCountry;
        List<City> _cities;
        City _selectedCity;
        int? _shippingDataId;

        public OrderShippingViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;
            // The count and price are copies taken from App at construction; they change only when
            // SaveShippingData reloads the cart.
            CartitemCount = App.myCartList.Count;
            TotalPrice = App.OrderPrice;
            LoadDefaultDataCommand = new Command(async () => await LoadData());
            SaveShippingDataCommand = new Command(async () => await SaveShippingData());
            PayCashCommand = new Command(async () => await PayCash());
            PayCardCommand = new Command(async () => await PayByCard());
            PayValuCommand = new Command(async () => await PayByValu());
            // Runs at once and is not awaited, so loading starts while the page is still being
            // built.
            LoadDefaultDataCommand.Execute(null);
        }

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        public int CartitemCount { get => _cartitemCount; set => SetProperty(ref _cartitemCount, value); }
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string CountryPrefix { get => _countryPrefix; set => SetProperty(ref _countryPrefix, value); }
        public string ContactPhone { get => _contactPhone; set => SetProperty(ref _contactPhone, value); }
        public string SecondContactPhone { get => _secondContactPhone; set => SetProperty(ref _secondContactPhone, value); }
        public string Address { get => _address; set => SetProperty(ref _address, value); }
        public string LandMarks { get => _landMarks; set => SetProperty(ref _landMarks, value); }
        public string ZipCode { get => _zipCode; set => SetProperty(ref _zipCode, value); }
        public bool SetDefaultAddress { get => _setDefaultAddress; set => SetProperty(ref _setDefaultAddress, value); }
        public double ShippingFees { get => _shippingFees; set => SetProperty(ref _shippingFees, value); }
        public double TotalPrice { get => _totalPrice; set => SetProperty(ref _totalPrice, value); }
        public string ErrorMsg { get => _errorMsg; set => SetProperty(ref _errorMsg, value); }
        public bool ErrorMsgVisible { get => _errorMsgVisible; set => SetProperty(ref _errorMsgVisible, value); }
        public List<Country> Countries { get => _countries; set => SetProperty(ref _countries, value); }
        public List<City> Cities { get => _cities; set => SetProperty(ref _cities, value); }
        public City SelectedCity { get => _selectedCity; set => SetProperty(ref _selectedCity, value); }

        public Country SelectedCountry
        {
            get => _selectedCountry;
            // The returned task is discarded and no city id is given, so SelectedCity becomes null
            // once the new list arrives.
            set
            {
                // A newly picked country loads its cities.
                if (SetProperty(ref _selectedCountry, value) && value != null)
                    _ = LoadCities(value.Id, null);
            }
        }

        async Task LoadData()
        {
            try
            {
                IsBusy = true;
                // Countries and the default address come from two services. A failure in either
                // skips the rest, and the catch below swallows it so the busy state still ends.
                var countries = await RestService.For<OnlineServices.ICountriesService>(Constant.ShopService("https://draritra.odoo.com")).GetAllCountries(Timeout());
                var shippingService = RestService.For<OnlineServices.IShippingData>(Constant.ShopService(Constant.ServiceUri));
                // Only the first address of the result is used; with none, the name, phone and
                // address fields stay empty.
                var defaultAddress = (await shippingService.GetDefaultShippingData(UserSettings.ClientId, Timeout()))?.Result?.FirstOrDefault();
                if (defaultAddress != null)
                {
                    FirstName = defaultAddress.FirstName;
                    LastName = defaultAddress.LastName;
                    CountryPrefix = defaultAddress.CountryPrefix;
                    ContactPhone = defaultAddress.ContactPhone;
                    SecondContactPhone = defaultAddress.SecondContactPhone;
                    Address = defaultAddress.Address;
                    LandMarks = defaultAddress.LandMarks;
                    ZipCode = defaultAddress.ZipCode;
                }
                // The backing fields are set directly, with manual notifications, so
                // SelectedCountry's setter does not start a city load of its own; the load below
                // passes the default city id instead. Example: a default address in country 5,
                // city 12 selects both. With no default, the first country is chosen and no city.
                _countries = countries?.Result ?? new List<Country>();
                OnPropertyChanged(nameof(Countries));
                _selectedCountry = Countries.FirstOrDefault(c => c.Id == defaultAddress?.CountryID) ?? Countries.FirstOrDefault();
                OnPropertyChanged(nameof(SelectedCountry));
                if (SelectedCountry != null)
                    await LoadCities(SelectedCountry.Id, defaultAddress?.CityID);
            }
            catch
            {
            }
            IsBusy = false;
        }

        async Task LoadCities(int countryId, int? cityId)
        {
            try
            {
                var cities = await RestService.For<OnlineServices.ICountriesService>(Constant.ShopService("https://draritra.odoo.com")).GetCountryCities(countryId, Timeout());
                Cities = cities?.Result ?? new List<City>();
                // No match, including a null city id, leaves no city selected.
                SelectedCity = Cities.FirstOrDefault(c => c.Id == cityId);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the shipping data on the open cart order, then reads the order's weight and asks
        /// the rate service for the fee, and reloads the cart so its total includes the fee.
        /// </summary>
        public async Task<bool> SaveShippingData()
        {
            ErrorMsgVisible = false;
            // Only the first missing field is reported, in the order name, phone, city, address.
            // The last name, second phone, landmarks and zip code may stay empty.
            ErrorMsg = string.IsNullOrWhiteSpace(FirstName) ? "Please enter your name!"
                : string.IsNullOrWhiteSpace(ContactPhone) ? "Please enter your phone!"
                : SelectedCity == null ? "Please Select your City!"
                : string.IsNullOrWhiteSpace(Address) ? "Please Enter your address!" : null;
            if (ErrorMsg != null)
            {
                ErrorMsgVisible = true;
                return false;
            }
            try
            {
                IsBusy = true;
                var shippingData = new OrderShippingDataModel
                {
                    id = _shippingDataId,
                    orderID = App.Lastorder.Id.ToString(),
                    firstName = FirstName,
                    lastName = LastName,
                    countryPrefix = CountryPrefix,
                    contactPhone = ContactPhone,
                    secondContactPhone = SecondContactPhone,
                    address = Address,
                    landMarks = LandMarks,
                    zipCode = ZipCode,
                    cityID = SelectedCity.Id,
                    countryID = SelectedCountry?.Id,
                    pickFromStore = false,
                    setDefaultAddress = SetDefaultAddress
                };
                var response = await RestService.For<OnlineServices.IShippingData>(Constant.ShopService(Constant.ServiceUri)).AddShippingData(shippingData, Timeout());
                // A missing or rejected response shows its errors and returns false without
                // touching _saved.
                if (response?.IsSubmittedSuccessfully != true)
                {
                    IsBusy = false;
                    await ShowErrors(response?.Errors);
                    return false;
                }
                _shippingDataId = response.Model?.id;
                _saved = true;

                // The weight is rounded up to whole kilograms for the rate request: 2.3 gives 3,
                // and a missing weight gives 0. The shipment always counts as one piece.
                var weight = await RestService.For<OnlineServices.IOrderService>(Constant.ShopService("https://store.example")).GetOrderWeghit(App.Lastorder.Id, Timeout());
                var rate = await RestService.For<OnlineServices.IAramexService>(Constant.ShopService(Constant.ServiceUri)).CalculateRate(new RateBodyModel
                {
                    destinationAddress = new NAddress { line1 = Address, city = SelectedCity.Name, countryCode = SelectedCountry?.Code },
                    shipmentDetails = new Shipmentdetails { actualWeight = new Actualweight { unit = "KG", value = (int)Math.Ceiling(weight?.weight ?? 0) }, numberOfPieces = 1 },
                    preferredCurrencyCode = "EGP"
                }, Timeout());
                // The rate's amount text is parsed with the invariant culture, so 45.50 reads as
                // 45.5 whatever the device language. A null rate, or one with errors, gives a fee
                // of 0.
                ShippingFees = rate?.hasErrors == false ? double.Parse(rate.totalAmount.value, CultureInfo.InvariantCulture) : 0;

                // The cart reload refreshes App.OrderPrice, which the total then shows.
                await OrdersManager.DefaultManager.GetCartItems();
                TotalPrice = App.OrderPrice;
            }
            catch
            {
            }
            IsBusy = false;
            // Returns whether any save has succeeded so far. An exception after the posting still
            // gives true; an exception before it on a first save gives false.
            return _saved;
        }

        /// <summary>
        /// The open cart order as sent to the server.
        /// </summary>
        static OrderModel MapLastOrder()
        {
            // Resets AutoMapper's static configuration, then builds a separate instance
            // configuration for this mapping.
            Mapper.Reset();
            var config = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<Order, OrderModel>();
                cfg.CreateMap<OrderItem, OrderItemModel>();
            });
            return config.CreateMapper().Map<Order, OrderModel>(App.Lastorder);
        }

        async Task PayCash()
        {
            if (!_saved && !await SaveShippingData())
                return;
            try
            {
                IsBusy = true;
                var order = MapLastOrder();
                // Cash is the only route here that marks the order submitted; card and Valu send
                // the fee but leave the order's status unchanged.
                order.orderStatus = (int)OrderStatus.Submitted;
                order.paymentMethod = (int)Payment.Cash;
                order.shippingFees = ShippingFees;
                var response = await OrdersManager.DefaultManager.UpdateOrder(order);
                IsBusy = false;
                if (response?.IsSubmittedSuccessfully == true)
                {
                    // The confirmation popup is awaited before the cart state is cleared.
                    await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", "Your order has been added successfully" + Environment.NewLine + "تم إضافة طلبك بنجاح"));
                    // After success, the cached order, cart, totals and stored count are cleared,
                    // and Home replaces the navigation root.
                    App.Lastorder = new Order();
                    App.myCartList = new List<OrderItem>();
                    App.OrderPrice = 0;
                    App.OrderDiscount = 0;
                    UserSettings.CartCount = 0;
                    MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                }
                else
                {
                    await ShowErrors(response?.Errors);
                }
            }
            catch
            {
                // Any exception only ends the busy state; no message is shown.
                IsBusy = false;
            }
        }

        async Task PayByCard()
        {
            if (!_saved && !await SaveShippingData())
                return;
            // Reaches the card page even when the fee request failed and ShippingFees is 0.
            var order = MapLastOrder();
            order.shippingFees = ShippingFees;
            await _navigation.PushAsync(new CIBPaymentPage(order));
        }

        async Task PayByValu()
        {
            if (!_saved && !await SaveShippingData())
                return;
            try
            {
                IsBusy = true;
                var order = MapLastOrder();
                order.shippingFees = ShippingFees;
                // The amount is App.OrderPrice with at most two decimals and an invariant point:
                // 150.5 gives 150.5, 100 gives 100, and 12.346 gives 12.35.
                var response = await RestService.For<OnlineServices.IValuService>(Constant.ShopService(Constant.ServiceUri)).CreateValuPayPage(new ValuRequest
                {
                    Reference_no = App.Lastorder.OrderNumber,
                    Amount = App.OrderPrice.ToString("0.##", CultureInfo.InvariantCulture),
                    Currency = "EGP"
                }, Timeout());
                IsBusy = false;
                // No payment URL means failure, and the response's Result text, if any, is shown
                // as the error.
                if (!string.IsNullOrEmpty(response?.Payment_url))
                    await _navigation.PushAsync(new ValuPaymentPage(order, response.Payment_url));
                else
                    await ShowErrors(new List<string> { response?.Result });
            }
            catch
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each call gets its own 20-second token, so a slow request does not eat into the next
        /// request's time.
        /// </summary>
        static CancellationToken Timeout()
        {
            var cts = new CancellationTokenSource();
            cts.CancelAfter(TimeSpan.FromSeconds(20));
            return cts.Token;
        }

        static async Task ShowErrors(List<string> errors)
        {
            string message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
            // A null list shows only the bilingual header. Empty entries are skipped, and each
            // other error gets its own line.
            foreach (string error in errors ?? new List<string>())
            {
                if (!string.IsNullOrEmpty(error))
                    message += error + Environment.NewLine;
            }
            await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", message), true);
        }
    }
}
