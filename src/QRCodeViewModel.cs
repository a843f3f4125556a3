using Refit;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the scanned invoice: shows its code and sends it to the server to add the invoice's
    /// points to the client.
    /// </summary>
    public class QRCodeViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        public ICommand OnGetInvoicePoints { get; private set; }

        private string _invoiceCode;
        public string InvoiceCode
        {
            get { return _invoiceCode; }
            set { SetProperty(ref _invoiceCode, value, nameof(InvoiceCode)); }
        }

        public QRCodeViewModel(INavigation navigation, string invoiceCode) : base(true)
        {
            _navigation = navigation;
            InvoiceCode = invoiceCode;
            OnGetInvoicePoints = new Command(GetInvoicePoints);
        }

        /// <summary>
        /// async void because Command takes a plain action; the catch keeps exceptions from leaving
        /// the method.
        /// </summary>
        private async void GetInvoicePoints()
        {
            // Starts as the bilingual error header. Success replaces it, and server errors are
            // appended to it.
            string message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
            try
            {
                var qrCodeService = RestService.For<OnlineServices.IQrCodeService>(Constant.ShopService("https://draritra.odoo.com"));
                var cts = new System.Threading.CancellationTokenSource();
                // The request is cancelled after 20 seconds, which ends in the catch and the error
                // header.
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var response = await qrCodeService.ValidateQrCode(new OdooQrCodeModel { @params = new QrCodeModel { QRCode = InvoiceCode, clientID = App.myAccount.id } }, cts.Token);
                if (response?.result?.IsSubmittedSuccessfully == true)
                {
                    message = "Success!" + Environment.NewLine;
                }
                else
                {
                    foreach (var error in response?.result?.Errors)
                    {
                        if (!string.IsNullOrEmpty(error))
                            message += error + Environment.NewLine;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // The dialog is shown in every case, including after an exception.
            await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", message));
        }
    }
}
