using System;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.Manager;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the review page: the stars tapped (1 to 5) and a comment, sent as the logged-in
    /// client's rate of the product.
    /// </summary>
    public class RateProductViewModel : ObservableObject
    {
        const string FullStar = "\u2605";
        const string EmptyStar = "\u2606";

        private readonly INavigation _navigation;
        private readonly int _itemId;
        private int _rate;

        public ICommand OnStarTappedCommand { get; private set; }
        public ICommand OnSendReviewCommand { get; private set; }

        public RateProductViewModel(INavigation navigation, int itemId) : base(true)
        {
            _navigation = navigation;
            _itemId = itemId;
            // Starts with zero stars, so sending without tapping sends rate 0.
            SetStars(0);
            // The parameter must be a string holding a number, "1" to "5" for the five stars.
            // Anything that is not a string, or not a number, throws here.
            OnStarTappedCommand = new Command(star => SetStars(int.Parse((string)star)));
            OnSendReviewCommand = new Command(async () => await SendReview());
        }

        string _comment;
        public string Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, value); }
        }

        string _s1, _s2, _s3, _s4, _s5;
        public string S1 { get { return _s1; } set { SetProperty(ref _s1, value); } }
        public string S2 { get { return _s2; } set { SetProperty(ref _s2, value); } }
        public string S3 { get { return _s3; } set { SetProperty(ref _s3, value); } }
        public string S4 { get { return _s4; } set { SetProperty(ref _s4, value); } }
        public string S5 { get { return _s5; } set { SetProperty(ref _s5, value); } }

        /// <summary>
        /// Fills stars up to rate: SetStars(3) gives S1 to S3 full and S4, S5 empty.
        /// </summary>
        void SetStars(int rate)
        {
            _rate = rate;
            S1 = rate >= 1 ? FullStar : EmptyStar;
            S2 = rate >= 2 ? FullStar : EmptyStar;
            S3 = rate >= 3 ? FullStar : EmptyStar;
            S4 = rate >= 4 ? FullStar : EmptyStar;
            S5 = rate >= 5 ? FullStar : EmptyStar;
        }

        /// <summary>
        /// Success thanks the client and goes back to the product; a refusal shows the server's
        /// errors and keeps the page.
        /// </summary>
        async Task SendReview()
        {
            // The comment is sent as it is, including null or empty. The client is the one stored
            // in UserSettings.
            var response = await ItemsManager.DefaultManager.EvaluteProductAsync(new ItemRateModel
            {
                rate = _rate,
                description = Comment,
                clientID = UserSettings.ClientId,
                itemID = _itemId
            });
            if (response?.IsSubmittedSuccessfully == true)
            {
                await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", "Thank you for your review!" + Environment.NewLine + "شكرا لتقييمك!"));
                // The page is popped only after the thank-you dialog has been pushed.
                await _navigation.PopAsync();
            }
            else
            {
                string errors = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                // A null error list shows only the header. Empty entries are still added as blank
                // lines.
                foreach (var error in response?.Errors ?? new System.Collections.Generic.List<string>())
                    errors += error + Environment.NewLine;
                await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", errors));
            }
        }
    }
}
