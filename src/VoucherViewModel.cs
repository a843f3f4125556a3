using Refit;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the points and vouchers overview (the client's points and vouchers), the list of
    /// vouchers to redeem with points, and the list of the client's vouchers.
    /// </summary>
    public class VoucherViewModel : ObservableObject
    {
        #region Props

        private readonly INavigation _navigation;
        /// <summary>
        /// Filled by LoadData and handed to RedeemVoucherPage. Before a load it is the empty list.
        /// </summary>
        private List<Voucher> _validVouchers = new List<Voucher>();
        public ICommand OnLoadDataCommand { get; private set; }
        public ICommand OnRedeemVoucherCommand { get; private set; }
        public ICommand OnViewMyVoucherCommand { get; private set; }
        public ICommand OnRedeemTapCommand { get; private set; }

        int _cartitemCount;
        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value, nameof(CartitemCount)); }
        }

        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value, nameof(IsBusy)); }
        }

        int _clientPoints;
        public int ClientPoints
        {
            get { return _clientPoints; }
            set { SetProperty(ref _clientPoints, value, nameof(ClientPoints)); }
        }

        List<ClientVoucher> _myVouchers = new List<ClientVoucher>();
        public List<ClientVoucher> MyVouchers
        {
            get { return _myVouchers; }
            set { SetProperty(ref _myVouchers, value, nameof(MyVouchers)); }
        }

        List<Voucher> _vouchers = new List<Voucher>();
        public List<Voucher> Vouchers
        {
            get { return _vouchers; }
            set { SetProperty(ref _vouchers, value, nameof(Vouchers)); }
        }

        bool _isNoVouchers;
        public bool IsNoVouchers
        {
            get { return _isNoVouchers; }
            set { SetProperty(ref _isNoVouchers, value, nameof(IsNoVouchers)); }
        }

        #endregion

        public VoucherViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;
            CartitemCount = App.myCartList.Count;
            OnLoadDataCommand = new Command(async () => await LoadData());
            OnRedeemVoucherCommand = new Command(async () => await _navigation.PushAsync(new RedeemVoucherPage(_validVouchers)));
            OnViewMyVoucherCommand = new Command(async () => await _navigation.PushAsync(new MyVoucherPage(MyVouchers)));
            OnRedeemTapCommand = new Command<Voucher>(async (voucher) => await RedeemVoucher(voucher));
        }

        /// <summary>
        /// Used by the redeem page. The list must not be null, because its Count sets IsNoVouchers.
        /// </summary>
        public VoucherViewModel(INavigation navigation, List<Voucher> vouchers) : this(navigation)
        {
            Vouchers = vouchers;
            IsNoVouchers = vouchers.Count == 0;
        }

        /// <summary>
        /// Used by the client's voucher page. The list must not be null for the same reason.
        /// </summary>
        public VoucherViewModel(INavigation navigation, List<ClientVoucher> clientVouchers) : this(navigation)
        {
            MyVouchers = clientVouchers;
            IsNoVouchers = clientVouchers.Count == 0;
        }

        /// <summary>
        /// Reads the client's points, the client's vouchers and the vouchers that can be redeemed.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                IsBusy = true;
                CartitemCount = App.myCartList.Count;

                var accountService = RestService.For<OnlineServices.IAccountServices>(Constant.ShopService("https://draritra.odoo.com"));
                var cts = new System.Threading.CancellationTokenSource();
                // The account request is cancelled after 20 seconds. The cancellation throws and
                // ends the load in the catch below.
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                // App.myAccount must already be set; its id selects the account.
                var client = await accountService.GetAccount(App.myAccount.id, cts.Token);
                // The points are kept on the account, where the redeem list compares each voucher
                // with them.
                App.myAccount.points = client?.Result?.points ?? 0;
                // Value is safe here because the line above always sets the points.
                ClientPoints = App.myAccount.points.Value;

                ClientVoucherListServiceResponse myVouchers = await VoucherManager.DefaultManager.GetClientVoucher();
                MyVouchers = myVouchers?.Result ?? new List<ClientVoucher>();

                VoucherListServiceResponse validVouchers = await VoucherManager.DefaultManager.GetValidVouchers();
                _validVouchers = validVouchers?.Result ?? new List<Voucher>();
                // Steps run in order, so a failure partway keeps what was already set. For
                // example, the points may be updated while the vouchers keep their old lists.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any failure, including the timeout, only clears the busy flag and shows no
                // message.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Buys the voucher with the client's points; on success the overview shows again and
        /// reloads the points and vouchers.
        /// </summary>
        public async Task RedeemVoucher(Voucher voucher)
        {
            IsBusy = true;
            var response = await VoucherManager.DefaultManager.RedeemVoucher(new OdooClientVoucherModel()
            {
                @params = new ClientVoucherModel()
                {
                    clientID = App.myAccount.id,
                    voucherID = voucher.Id,
                    validTill = DateTime.Now.AddMonths(voucher.ValidDurationByMonth),
                    isUsed = false
                }
            });
            IsBusy = false;
            if (response?.result?.IsSubmittedSuccessfully == true)
            {
                await _navigation.PopAsync();
            }
            else
            {
                // The message starts in English and Arabic, then lists each non-empty server error
                // on its own line. A null response gives only the opening text.
                string message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                foreach (var error in response?.result?.Errors ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(error))
                        message += error + Environment.NewLine;
                }
                // The popup appears over the current page, which stays open so the user can try
                // another voucher.
                await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", message));
            }
        }
    }
}
