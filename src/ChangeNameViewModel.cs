/*
 * Lets the signed-in user edit their first and last name and send them as an account update. The
 * constructor prefills both fields from App.myAccount. ChangeName checks connectivity and that
 * both fields are non-blank, copies App.myAccount into a ClientModel with the new names, and posts
 * it. On success it updates App.myAccount, the stored user name and client JSON, and the side menu
 * before popping the page. Server errors and exceptions end in a popup dialog.
 */
using AutoMapper;
using Refit;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace draritra
{
    public class ChangeNameViewModel : ObservableObject
    {
        #region Props

        /// <summary>
        /// Used to push the no-connection page and to pop back after a successful update.
        /// </summary>
        private readonly INavigation _navigation;
        public ICommand OnChangeNameCommand { get; private set; }

        int _cartitemCount;
        /// <summary>
        /// The getter reads UserSettings.CartCount, so the count assigned in the constructor only
        /// raises the change notice.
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

        private string _name;
        public string Name
        {
            get { return _name; }
            // The error is cleared before the value is stored, so any edit hides a validation
            // message that is showing.
            set { ErrorMsgVisible = false; SetProperty(ref _name, value, nameof(Name)); }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { ErrorMsgVisible = false; SetProperty(ref _lastName, value, nameof(LastName)); }
        }

        private bool _errorMsgVisible;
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
        public ChangeNameViewModel(INavigation navigation)
                   : base(true)
        {
            _navigation = navigation;
            CartitemCount = App.myCartList.Count;
            // App.myAccount is dereferenced directly here, so it has to be set before this view
            // model is built.
            this.Name = App.myAccount.firstName;
            this.LastName = App.myAccount.lastName;

            OnChangeNameCommand = new Command(async () => await ChangeName());
        }

        public async Task ChangeName()
        {

            // Without internet access the no-connection page is pushed, and nothing is checked or
            // sent.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await _navigation.PushAsync(new NoInternetConnectionPage());
                return;
            }

            IsBusy = true;
            // First name is checked before last name, so only the first blank field is reported,
            // using text from the app's resources. IsNullOrWhiteSpace also rejects names made only
            // of spaces.
            if (string.IsNullOrEmpty(Name) || string.IsNullOrWhiteSpace(Name))
            {
                IsBusy = false;
                this.ErrorMsg = Resx.AppResources.StringNameIsRequired;
                this.ErrorMsgVisible = true;
                return;
            }
            if (string.IsNullOrEmpty(LastName) || string.IsNullOrWhiteSpace(LastName))
            {
                IsBusy = false;
                this.ErrorMsg = Resx.AppResources.StringLastNameIsRequired;
                this.ErrorMsgVisible = true;
                return;
            }

            try
            {
                var clientModel = new ClientModel();

                try
                {
                    // The current account is copied into a ClientModel so the update sends every
                    // field, with only the names changed. If mapping throws, nothing is sent and
                    // the error dialog below shows.
                    Mapper.Reset();
                    var config = new MapperConfiguration(cfg => { cfg.CreateMap<Client, ClientModel>(); });
                    IMapper mapper = config.CreateMapper();
                    clientModel = mapper.Map<Client, ClientModel>(App.myAccount);
                }
                catch { throw; }

                // Only the two names are replaced; every other field goes out as copied from
                // App.myAccount.
                clientModel.firstName = Name;
                clientModel.lastName = LastName;

                var accountService = RestService.For<OnlineServices.IAccountServices>(Constant.ShopService("https://draritra.odoo.com"));
                // The using declaration disposes the source when the try block ends. A 20-second
                // cancellation surfaces as an exception caught below.
                using var cts = new System.Threading.CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));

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
                        // If mapping back fails, the empty catch leaves App.myAccount with the old
                        // names, while the settings below still store the new ones.
                        App.myAccount = mapper.Map<ClientModel, Client>(clientModel);
                    }
                    catch { }
                    // Stored as at login, so the menu and the account keep the new name after a restart.
                    UserSettings.UserName = clientModel.firstName + " " + clientModel.lastName;
                    UserSettings.SerializedClient = Newtonsoft.Json.JsonConvert.SerializeObject(clientModel);

                    // The menu's name, picture and email views are looked up by name on the master
                    // page. Any failure there is swallowed, and the page still pops.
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
                    // Builds a fixed heading, then adds each non-empty server error on its own
                    // line. When there are no errors, the generic retry message replaces the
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
                // Refit raises ApiException for error HTTP statuses. This catch shows the same
                // dialog as the general catch below.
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
