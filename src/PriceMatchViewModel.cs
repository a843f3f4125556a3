/*
 * Collects a comment and a competing product link from the user, checks both locally, sends them
 * as a price-match request and reports the outcome in a popup. Problems are flagged through
 * IsCommentError and IsUrlError for the form to show. IsBusy brackets the server call, and a
 * successful send closes the page after the popup appears.
 */
using draritra.Manager;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace draritra
{
    public class PriceMatchViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        private int _cartitemCount;
        private string _comment;
        private string _url;
        private bool _isBusy;
        private bool _isCommentError;
        private bool _isUrlError;


        public ICommand OnSendPriceMatchCommand { get; private set; }

        public PriceMatchViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;
            CartitemCount = App.myCartList.Count;

            OnSendPriceMatchCommand = new Command(async () => {
                await SendPriceUrl();
            });
        }

        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value); }
        }

        public string Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, value); }
        }

        public string Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public bool IsCommentError
        {
            get { return _isCommentError; }
            set { SetProperty(ref _isCommentError, value); }
        }

        public bool IsUrlError
        {
            get { return _isUrlError; }
            set { SetProperty(ref _isUrlError, value); }
        }

        /// <summary>
        /// Both error flags are cleared first, and the comment is checked before the link, so at
        /// most one flag is set per attempt; a link error appears only once the comment passes.
        /// Each field needs at least 10 characters and must not be only whitespace: 9 letters fail
        /// the length check, while 10 spaces pass it but fail the whitespace check. The link's
        /// format is not checked.
        /// </summary>
        public async Task SendPriceUrl()
        {
            IsCommentError = false;
            IsUrlError = false;
            if (string.IsNullOrEmpty(Comment) || Comment?.Length < 10 || string.IsNullOrWhiteSpace(Comment))
            {
                IsCommentError = true;
                return;
            }

            if (string.IsNullOrEmpty(Url) || Url?.Length < 10 || string.IsNullOrWhiteSpace(Url))
            {
                IsUrlError = true;
                return;
            }
            IsBusy = true;
            var _response = await ItemsManager.DefaultManager.SendPriceMatchAsync(new PriceMatchModel() { comment = Comment,url = Url });
            IsBusy = false;
            if(_response.IsSubmittedSuccessfully == true)
            {
                string _SuccessMessage = "Success!" + Environment.NewLine;
                // Each non-empty entry replaces the message instead of extending it. The popup
                // therefore shows the last non-empty entry, or the default text when there is
                // none.
                foreach (var item in _response.Model)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        _SuccessMessage = item + Environment.NewLine;
                    }
                }
                SimpleDialogNoTitleInverse dialog = new SimpleDialogNoTitleInverse("Contoso Store", _SuccessMessage);
                await PopupNavigation.Instance.PushAsync(dialog);
                // After a successful send the page is popped, returning the user to the previous
                // page.
                await _navigation.PopAsync();
            }
            else
            {
                string _ErrorMessage = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                // On failure the page stays open with the typed values, so the user can correct
                // them and resend. The same last-entry-wins rule applies to Errors.
                foreach (var item in _response.Errors)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        _ErrorMessage = item + Environment.NewLine;
                    }
                }
                SimpleDialogNoTitleInverse dialog = new SimpleDialogNoTitleInverse("Contoso Store", _ErrorMessage);
                await PopupNavigation.Instance.PushAsync(dialog);
            }
        }
    }
}
