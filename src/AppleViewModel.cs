/*
 * Collects the phone and e-mail that a social sign-in lacks, registers a new client with the
 * server and, on success, pushes the activation page with the client's new id. The constructor
 * copies the given client's e-mail into the form, and each edit of the phone or e-mail hides the
 * last error message. SignUp checks the phone, builds the registration model from the given
 * client's names and social id plus the form fields, then shows either the server's errors or a
 * fixed fallback when registration does not succeed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs AppleSignUpPage: completes a new account for a social sign-in that has no client yet
    /// by asking its phone and e-mail, then opens the activation.
    /// </summary>
    public class AppleViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        private readonly Client _client;

        public ICommand SignUpCommand { get; private set; }
        public ICommand OnGoSingnInCommand { get; private set; }

        string _signUpPhone, _signUpEmail, _signUpErrorMsg;
        bool _signUpErrorMsgVisible, _isBusy;

        public AppleViewModel(INavigation navigation, Client client) : base(false)
        {
            _navigation = navigation;
            _client = client;
            // Goes through the setter, so it also sets SignUpErrorMsgVisible to false before the
            // page shows anything.
            SignUpEmail = client.email;
            SignUpCommand = new Command(async () => await SignUp());
            // Pops this page off the navigation stack without registering anything.
            OnGoSingnInCommand = new Command(async () => await _navigation.PopAsync());
        }

        public string SignUpPhone
        {
            get { return _signUpPhone; }
            set { SignUpErrorMsgVisible = false; SetProperty(ref _signUpPhone, value); }
        }

        public string SignUpEmail
        {
            get { return _signUpEmail; }
            set { SignUpErrorMsgVisible = false; SetProperty(ref _signUpEmail, value); }
        }

        public string SignUpErrorMsg
        {
            get { return _signUpErrorMsg; }
            set { SetProperty(ref _signUpErrorMsg, value); }
        }

        public bool SignUpErrorMsgVisible
        {
            get { return _signUpErrorMsgVisible; }
            set { SetProperty(ref _signUpErrorMsgVisible, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public async Task SignUp()
        {
            // Only the phone is checked here; a blank e-mail still goes to the server.
            if (string.IsNullOrWhiteSpace(SignUpPhone))
            {
                SignUpErrorMsg = Resx.AppResources.PhoneValidatorEntry;
                SignUpErrorMsgVisible = true;
                return;
            }

            IsBusy = true;
            // The account signs in by its social id, which also stands in for the password the
            // form does not ask for.
            var clientModel = new ClientModel
            {
                firstName = _client.firstName,
                lastName = _client.lastName,
                mobile = SignUpPhone,
                email = SignUpEmail,
                faceBookID = _client.faceBookID,
                password = _client.faceBookID,
                isCorporate = true
            };
            var result = await ClientManager.DefaultManager.RegisterClientAsync(clientModel);
            // Cleared before either outcome is handled, so the busy state ends whether the
            // registration worked or not.
            IsBusy = false;
            if (result?.IsSubmittedSuccessfully == true)
            {
                // The model sent had no id, so the server's id is copied in before the activation
                // page receives it.
                clientModel.id = result.Model.id;
                await _navigation.PushAsync(new ActivateClientPage(clientModel));
            }
            else
            {
                // Several server errors are joined one per line; a null result or an empty error
                // list gives the fixed English message.
                SignUpErrorMsg = result?.Errors?.Count > 0 ? string.Join(Environment.NewLine, result.Errors) : "Sorry we couldn't register you now. Please try again later!";
                SignUpErrorMsgVisible = true;
            }
        }
    }
}
