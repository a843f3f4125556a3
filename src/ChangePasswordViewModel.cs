/*
 * Checks an old password, a new one and its confirmation on the device, then sends the change to
 * the account service and pops the page on success. Each field's setter hides the error label, so
 * the user's next edit clears the last message. ChangePassword runs its checks in order and stops
 * at the first that fails: network access, both passwords given, a length of at least 8, then a
 * matching confirmation; only then does it call the server, with a 20-second timeout.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the profile screen for changing the password: old password, new one and its
    /// confirmation, sent to the account on the server.
    /// </summary>
    public class ChangePasswordViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        public ICommand OnChangePasswordCommand { get; private set; }

        string _oldPassword, _password, _cofirmPassword, _errorMsg;
        bool _errorMsgVisible, _isBusy;

        public ChangePasswordViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;
            OnChangePasswordCommand = new Command(async () => await ChangePassword());
        }

        /// <summary>
        /// Read straight from UserSettings with no change notification, so a binding gets the count
        /// as it stands when it reads.
        /// </summary>
        public int CartitemCount => UserSettings.CartCount;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public string OldPassword
        {
            get { return _oldPassword; }
            set { ErrorMsgVisible = false; SetProperty(ref _oldPassword, value); }
        }

        public string Password
        {
            get { return _password; }
            set { ErrorMsgVisible = false; SetProperty(ref _password, value); }
        }

        public string CofirmPassword
        {
            get { return _cofirmPassword; }
            set { ErrorMsgVisible = false; SetProperty(ref _cofirmPassword, value); }
        }

        public bool ErrorMsgVisible
        {
            get { return _errorMsgVisible; }
            set { SetProperty(ref _errorMsgVisible, value); }
        }

        public string ErrorMsg
        {
            get { return _errorMsg; }
            set { SetProperty(ref _errorMsg, value); }
        }

        public async Task ChangePassword()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await _navigation.PushAsync(new NoInternetConnectionPage());
                return;
            }
            // The confirmation is not checked for empty here; an empty one cannot equal a new
            // password that is present, so the match check below catches it.
            if (string.IsNullOrEmpty(OldPassword) || string.IsNullOrEmpty(Password))
            {
                ErrorMsg = Resx.AppResources.StringNewPasswordRequired;
                ErrorMsgVisible = true;
                return;
            }
            // E.g. a 7-character password stops here, while one of 8 characters passes.
            if (Password.Length < 8)
            {
                ErrorMsg = Resx.AppResources.StringPasswordTooShort;
                ErrorMsgVisible = true;
                return;
            }
            if (Password != CofirmPassword)
            {
                ErrorMsg = Resx.AppResources.LabelPasswordsDoNotMatch;
                ErrorMsgVisible = true;
                return;
            }

            IsBusy = true;
            try
            {
                var accountService = Refit.RestService.For<OnlineServices.IAccountServices>(Constant.ShopService("https://draritra.odoo.com"));
                var cts = new System.Threading.CancellationTokenSource();
                // The token cancels the request after 20 seconds; the cancellation surfaces as an
                // exception and lands in the catch below.
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                // The account to change is identified by App.myAccount's id.
                var model = new ChangePasswordModel { clientId = App.myAccount.id, oldPassword = OldPassword, newPassword = Password };
                var response = await accountService.ChangePassword(new OdooChangePasswordModel { @params = model }, cts.Token);
                // Cleared before the response is examined, so the busy state ends on success and
                // on a refusal from the server alike.
                IsBusy = false;
                if (response?.result?.IsSubmittedSuccessfully == true)
                {
                    await _navigation.PopAsync();
                    return;
                }
                // Server errors are joined one per line; without any, the fixed English fallback
                // shows.
                ErrorMsg = response?.result?.Errors?.Count > 0 ? string.Join(Environment.NewLine, response.result.Errors) : "Sorry we couldn't change your password now. Please try again later!";
                ErrorMsgVisible = true;
            }
            catch (Exception)
            {
                // Any exception, the timeout included, ends with the same fallback message as a
                // refusal without errors.
                IsBusy = false;
                ErrorMsg = "Sorry we couldn't change your password now. Please try again later!";
                ErrorMsgVisible = true;
            }
        }
    }
}
