/*
 * Validates a four-field contact form, sends it through CommonManager and shows the outcome in a
 * popup. Unlike the password and sign-up forms, editing a field here does not hide the error;
 * SendMessage hides it at its start and shows it again only when a field is blank. Success and
 * failure both end in the same dialog, differing only in its text.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the contact us form: checks that each field is given, sends the message to the
    /// server and shows its answer.
    /// </summary>
    public class ContactUsViewModel : ObservableObject
    {
        private string _senderName;
        private string _senderEmail;
        private string _subject;
        private string _message;
        private bool _isBusy;
        private bool _errorMsgVisible;
        private string _errorMsg;

        public ICommand OnSendMessageCommand { get; private set; }

        public ContactUsViewModel() : base(true)
        {
            OnSendMessageCommand = new Command(async () => await SendMessage());
        }

        public string SenderName
        {
            get { return _senderName; }
            set { SetProperty(ref _senderName, value); }
        }

        public string SenderEmail
        {
            get { return _senderEmail; }
            set { SetProperty(ref _senderEmail, value); }
        }

        public string Subject
        {
            get { return _subject; }
            set { SetProperty(ref _subject, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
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

        /// <summary>
        /// Fields are checked in the form's order and only the first empty one's message shows; a
        /// failed check returns before any network call.
        /// </summary>
        public async Task SendMessage()
        {
            // Hides any message left from the last attempt, so a form that passes is sent with no
            // stale error showing.
            ErrorMsgVisible = false;
            if (string.IsNullOrWhiteSpace(SenderName))
                ErrorMsg = Resx.AppResources.StringNameIsRequired;
            else if (string.IsNullOrWhiteSpace(SenderEmail))
                ErrorMsg = Resx.AppResources.ErrorPleaseEnterValidEmail;
            else if (string.IsNullOrWhiteSpace(Subject))
                ErrorMsg = Resx.AppResources.StringPleaseAddSubject;
            else if (string.IsNullOrWhiteSpace(Message))
                ErrorMsg = Resx.AppResources.StringPleaseAddMessage;
            else
                ErrorMsg = null;
            // ErrorMsg holds the outcome of the checks: null means every field has text. E.g. with
            // name and e-mail filled but a blank subject, the subject message shows.
            if (ErrorMsg != null)
            {
                ErrorMsgVisible = true;
                return;
            }

            IsBusy = true;
            // The e-mail gets no format check; any non-blank text is sent as is.
            var response = await CommonManager.DefaultManager.SendContactUsMsgAsync(new ContactUsModel() { senderName = SenderName, senderEmail = SenderEmail, subject = Subject, message = Message });
            IsBusy = false;
            string answer;
            if (response?.IsSubmittedSuccessfully == true)
                answer = Resx.AppResources.StringMessageSent;
            else
            {
                // The server's errors, one a line; without any, the bilingual fallback.
                answer = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                // When the server returns errors, they replace the bilingual fallback entirely
                // rather than being added to it.
                if (response?.Errors?.Count > 0)
                    answer = string.Join(Environment.NewLine, response.Errors);
            }
            // The popup shows for both outcomes, and the form fields are left as they were.
            await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", answer));
        }
    }
}
