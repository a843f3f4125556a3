/*
 * Lets a signed-in user pick a country, a city and a street address and send them as an account
 * update. Construction runs LoadData, which fills the address from App.myAccount, loads all
 * countries, fetches the account's city, derives the country from it and then loads that country's
 * cities. Choosing another country later reloads Cities through LoadCountryCitiesCommand.
 * ChangeAddress checks the three fields, copies App.myAccount into a ClientModel with the new city
 * and address, and posts it. On success it writes the result back to App.myAccount, the stored
 * settings and the side menu, then pops the page.
 */
using AutoMapper;
using Refit;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace draritra
{
    public class ChangeAddressViewModel : ObservableObject
    {
        #region Props

        /// <summary>
        /// Navigation stack of the hosting page, used to push the no-connection page and to pop
        /// back after a successful update.
        /// </summary>
        private readonly INavigation _navigation;
        public ICommand OnChangeAddressCommand { get; private set; }
        public ICommand LoadDefaultCommand { get; private set; }

        int _cartitemCount;
        /// <summary>
        /// The getter reads UserSettings.CartCount, not _cartitemCount, so assigning
        /// App.myCartList.Count here only stores the field and raises the change notice; bindings
        /// then read whatever UserSettings holds.
        /// </summary>
        public int CartitemCount
        {
            get
            {
                return UserSettings.CartCount;
            }
            set { SetProperty(ref _cartitemCount, value, nameof(CartitemCount)); }
        }

        bool _isBusy;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set { SetProperty(ref _isBusy, value, nameof(IsBusy)); }
        }
        /// <summary>
        /// GetAllCountries replaces this with a new collection instead of clearing it, so bindings
        /// see one Countries change followed by one add per country.
        /// </summary>
        ObservableCollection<Country> _contries;
        public ObservableCollection<Country> Countries
        {
            get
            {
                return _contries;
            }
            set
            {
                SetProperty(ref _contries, value, nameof(Countries));
            }
        }

        Country _selectedCountry;
        public Country SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                // Setting the same country again does nothing, so the city list is not refetched.
                // A new country starts a city reload and hides the error message. The command runs
                // GetCountyCities without awaiting it, so Cities is replaced some time after this
                // setter returns. If value is null, SetProperty has already stored it when
                // SelectedCountry.Id throws, and the empty catch swallows that, so no reload
                // starts and the error flag keeps its old value.
                try
                {
                    if (value != SelectedCountry)
                    {
                        SetProperty(ref _selectedCountry, value, nameof(SelectedCountry));
                        LoadCountryCitiesCommand.Execute(SelectedCountry.Id);
                        ErrorMsgVisible = false;
                    }
                }
                catch { }
            }
        }

        ObservableCollection<City> _cities;
        public ObservableCollection<City> Cities
        {
            get
            {
                return _cities;
            }
            set
            {
                // Each load builds a new collection, so this guard only skips a re-assignment of
                // the list already held.
                if (value != Cities)
                {
                    SetProperty(ref _cities, value, nameof(Cities));
                }
            }
        }

        City _selectedCity;
        public City SelectedCity
        {
            get
            {
                return _selectedCity;
            }
            // Any city change, including the ones made by GetMyCity and LoadData, hides the error
            // message.
            set
            {
                SetProperty(ref _selectedCity, value, nameof(SelectedCity));
                ErrorMsgVisible = false;
            }
        }

        private string _address;
        public string Address
        {
            get { return _address; }
            // Editing the address hides a validation error that is showing.
            set { SetProperty(ref _address, value, nameof(Address)); ErrorMsgVisible = false; }
        }

        private bool _errorMsgVisible;
        /// <summary>
        /// ChangeAddress sets this when a check fails. The country, city and address setters clear
        /// it, so the message goes away as soon as the user edits.
        /// </summary>
        public bool ErrorMsgVisible
        {
            get
            {
                return _errorMsgVisible;
            }
            set
            {
                SetProperty(ref _errorMsgVisible, value, nameof(ErrorMsgVisible));
            }
        }
        private string _errorMsg;
        public string ErrorMsg
        {
            get
            {
                return _errorMsg;
            }
            set
            {
                SetProperty(ref _errorMsg, value, nameof(ErrorMsg));
            }
        }

        #endregion
        /// <summary>
        /// Expects the country id as a boxed int, which the lambda below casts before calling
        /// GetCountyCities.
        /// </summary>
        public ICommand LoadCountryCitiesCommand { get; private set; }
        public ChangeAddressViewModel(INavigation navigation)
                   : base(true)
        {
            _navigation = navigation;
            CartitemCount = App.myCartList.Count;


            OnChangeAddressCommand = new Command(async () => await ChangeAddress());
            LoadCountryCitiesCommand = new Command(async (e) => await GetCountyCities((int)e));
            LoadDefaultCommand = new Command(async () => await LoadData());
            // Executing the command starts LoadData without awaiting it, so the constructor
            // returns while countries and cities are still loading.
            LoadDefaultCommand.Execute(null);
        }
        public async Task LoadData()
        {
            try
            {
                CartitemCount = App.myCartList.Count;
                // Prefills the entry from the stored account; it stays null when App.myAccount is
                // null.
                this.Address = App.myAccount?.address;


                await GetAllCountries();
                // Skipped when the account has no city, which leaves SelectedCity null and so no
                // country can be derived below.
                if (App.myAccount != null &&
                    App.myAccount?.cityID != null)
                {
                    await GetMyCity(App.myAccount.cityID.Value);
                }

                // The order matters here. Countries must be loaded first, and the country is then
                // found from the city already selected. The lookup is by CountryID, so the
                // account's own city has to be fetched before this line.
                // Set without the setter's own city load: the load below is awaited before the city
                // is picked, and a second load finishing later would clear that pick.
                SetProperty(ref _selectedCountry, Countries.Where(c => c.Id == SelectedCity?.CountryID).FirstOrDefault(), nameof(SelectedCountry));
                // If no country matched, (SelectedCountry?.Id).Value throws
                // InvalidOperationException, which the empty catch below takes, so Cities is not
                // loaded and SelectedCity keeps what GetMyCity set.
                await GetCountyCities((SelectedCountry?.Id).Value);
                // Reselects the account's city from the freshly loaded list, so the selection is
                // an item of Cities rather than the separate object fetched by GetMyCity. If the
                // id is not in the list, SelectedCity becomes null.
                SelectedCity = Cities?.Where(c => c.Id == App.myAccount?.cityID).FirstOrDefault();
            }

            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Fetches all countries with a 10-second cancellation and fills a new Countries
        /// collection; failures only reset IsBusy.
        /// </summary>
        public async Task GetAllCountries()
        {
            try
            {
                IsBusy = true;
                var countriesService = RestService.For<OnlineServices.ICountriesService>(Constant.ShopService("https://draritra.odoo.com"));


                var cts = new System.Threading.CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(10));

                var response = await countriesService.GetAllCountries(cts.Token);

                this.Countries = new ObservableCollection<Country>();

                // For right-to-left layouts, each country with a non-empty NameAr has Name and
                // NameAr swapped in place, so whatever displays Name shows the NameAr text. For
                // example, Name "A" and NameAr "B" become Name "B" and NameAr "A"; a country
                // without NameAr keeps its Name.
                if (CultureSettings.LayoutDirectionService.LayoutDirection == LayoutDirection.Ltr)
                {
                    // Here a null response is skipped. In the right-to-left branch a null response
                    // makes the foreach throw, the catch resets IsBusy, and Countries is left
                    // empty.
                    if (response?.Result.Count > 0)
                    {
                        foreach (var c in response?.Result)
                        {
                            this.Countries.Add(c);
                        }
                    }
                }
                else
                {
                    foreach (var c in response?.Result)
                    {

                        if (!string.IsNullOrEmpty(c.NameAr))
                        {
                            var Arname = c.NameAr;
                            var Engname = c.Name;
                            c.Name = Arname;
                            c.NameAr = Engname;
                        }
                        this.Countries.Add(c);
                    }
                }
                // IsBusy is cleared on both the normal path and the failure path, so the busy
                // indicator does not stay on after a timeout.
                IsBusy = false;
            }
            catch
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same pattern as GetAllCountries for one country's cities, with a 20-second timeout and
        /// the same Name/NameAr swap for right-to-left layouts. LoadData awaits it, while the
        /// SelectedCountry setter starts it through the command without waiting.
        /// </summary>
        public async Task GetCountyCities(int CountryId)
        {
            try
            {
                IsBusy = true;

                var countriesService = RestService.For<OnlineServices.ICountriesService>(Constant.ShopService("https://draritra.odoo.com"));
                var cts = new System.Threading.CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var response = await countriesService.GetCountryCities(CountryId, cts.Token);

                // A timeout or API error from the call above skips this line, so Cities keeps the
                // previous country's list.
                this.Cities = new ObservableCollection<City>();


                if (CultureSettings.LayoutDirectionService.LayoutDirection == LayoutDirection.Ltr)
                {
                    if (response?.Result.Count > 0)
                    {
                        foreach (var c in response?.Result)
                        {
                            this.Cities.Add(c);
                        }
                    }
                }
                else
                {
                    foreach (var c in response?.Result)
                    {

                        if (!string.IsNullOrEmpty(c.NameAr))
                        {
                            var Arname = c.NameAr;
                            var Engname = c.Name;
                            c.Name = Arname;
                            c.NameAr = Engname;
                        }
                        this.Cities.Add(c);
                    }
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches a single city by id and makes it SelectedCity; LoadData then uses its CountryID
        /// to find the country. A null response sets SelectedCity to null, and a failure leaves it
        /// unchanged.
        /// </summary>
        public async Task GetMyCity(int CityId)
        {
            try
            {
                IsBusy = true;

                var countriesService = RestService.For<OnlineServices.ICountriesService>(Constant.ShopService("https://draritra.odoo.com"));
                var cts = new System.Threading.CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var response = await countriesService.GetCity(CityId, cts.Token);

                SelectedCity = response?.Result;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }

        public async Task ChangeAddress()
        {

            // Without internet access the no-connection page is pushed, and nothing is checked or
            // sent.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await _navigation.PushAsync(new NoInternetConnectionPage());
                return;
            }

            IsBusy = true;

            // Checks run in the order country, city, address, and only the first failure is
            // reported. IsBusy is reset before each early return.
            if (SelectedCountry == null)
            {
                IsBusy = false;
                this.ErrorMsg = "Please Select your Country!";
                this.ErrorMsgVisible = true;
                return;
            }
            if (SelectedCity == null)
            {
                IsBusy = false;
                this.ErrorMsg = "Please Select your City!";
                this.ErrorMsgVisible = true;
                return;
            }
            // IsNullOrWhiteSpace also covers the empty case, so an address made only of spaces is
            // rejected.
            if (string.IsNullOrEmpty(Address) || string.IsNullOrWhiteSpace(Address))
            {
                IsBusy = false;
                this.ErrorMsg = "Please Enter your address!";
                this.ErrorMsgVisible = true;
                return;
            }

            try
            {
                var clientModel = new ClientModel();

                try
                {
                    // Mapper.Reset clears the static mapper, and a local configuration is then
                    // built. If mapping fails, nothing is sent and the error dialog below shows.
                    Mapper.Reset();
                    var config = new MapperConfiguration(cfg => { cfg.CreateMap<Client, ClientModel>(); });
                    IMapper mapper = config.CreateMapper();
                    clientModel = mapper.Map<Client, ClientModel>(App.myAccount);
                }
                catch { throw; }

                // Only the city id and the address are replaced; every other field goes out as
                // copied from App.myAccount.
                clientModel.cityID = SelectedCity.Id;
                clientModel.address = Address;

                var accountService = RestService.For<OnlineServices.IAccountServices>(Constant.ShopService("https://draritra.odoo.com"));
                var cts = new System.Threading.CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));

                // The model travels as @params of an OdooClientModel. When the 20-second token
                // cancels the request, the exception goes to one of the catches below.
                var response = await accountService.UpdateClient(new OdooClientModel { @params = clientModel }, cts.Token);
                IsBusy = false;

                // Success needs IsSubmittedSuccessfully to be exactly true; a null response or
                // result counts as failure.
                if (response?.result?.IsSubmittedSuccessfully == true)
                {

                    try
                    {
                        Mapper.Reset();
                        var config = new MapperConfiguration(cfg => { cfg.CreateMap<ClientModel, Client>(); });
                        IMapper mapper = config.CreateMapper();
                        // If mapping back fails, the empty catch leaves App.myAccount as it was,
                        // while the settings line below still stores the new model.
                        App.myAccount = mapper.Map<ClientModel, Client>(clientModel);
                    }
                    catch { }
                    // Stored as at login, so the account keeps the new address after a restart.
                    UserSettings.SerializedClient = Newtonsoft.Json.JsonConvert.SerializeObject(clientModel);

                    // The side menu is refreshed by looking up named views on the master page. If
                    // MainPage is not a MasterDetailPage or a name is missing, the exception is
                    // swallowed and the page still pops.
                    try
                    {
                        ((Label)(Application.Current.MainPage as MasterDetailPage).Master.FindByName("NameLbL")).Text = App.myAccount.firstName + " " + App.myAccount.lastName;

                        ((CircleCachedImage)(Application.Current.MainPage as MasterDetailPage).Master.FindByName("profilePic")).Source = App.myAccount.imageName == null ? "userImage.png" : App.myAccount.imageName;

                        ((Label)(Application.Current.MainPage as MasterDetailPage).Master.FindByName("EamilLbL")).Text = App.myAccount.email;
                    }
                    catch { }


                    await _navigation.PopAsync();
                }
                else
                {
                    // Builds a fixed two-line heading, then adds each non-empty server error on
                    // its own line. For example, errors ["x", "", "y"] give the heading, then "x"
                    // and "y". When there are no errors, the generic retry text replaces the
                    // heading.
                    string message = $"Sorry, An error occurred!{Environment.NewLine}عذرا، حدث خطأ!{Environment.NewLine}";
                    if (response?.result?.Errors?.Count > 0)
                    {
                        foreach (var item in response?.result?.Errors)
                        {
                            if (!string.IsNullOrEmpty(item))
                                message += item + Environment.NewLine;
                        }
                    }
                    else
                        message = "Sorry we couldn't update your name now. Please try again later!";

                    var submitDialog = new SimpleDialogNoTitleInverse("DrariTra", message);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(submitDialog);
                }
            }
            catch (Refit.ApiException ex)
            {
                // Refit raises ApiException for error HTTP statuses. This catch and the general
                // one below both clear IsBusy and show the same generic dialog.
                IsBusy = false;
                string errMessage = "Sorry we couldn't update your name now. Please try again later!";
                var submitDialog = new SimpleDialogNoTitleInverse("DrariTra", errMessage);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(submitDialog);
            }

            catch (Exception ex)
            {
                // Any other failure ends here, including a rethrown mapping error and a cancelled
                // request.
                IsBusy = false;
                string errMessage = "Sorry we couldn't update your name now. Please try again later!";
                var submitDialog = new SimpleDialogNoTitleInverse("DrariTra", errMessage);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(submitDialog);
            }

        }



    }
}
