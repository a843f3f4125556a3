/*
 * Hosts a web payment page in a WebView and reacts to the addresses it reaches. The constructor
 * builds the pay-page address from the app's last order, while the order passed in is kept for
 * submission. The spinner shows while a navigation runs and hides when it completes; a completed
 * URL containing "succes" submits the stored order, and one containing "fail" shows an apology and
 * returns home. SubmitOrder sends the order through the orders manager and clears the cart state
 * on success; each outcome reopens the home page and shows a popup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace draritra
{
    public partial class CIBPaymentPage : ContentPage
    {
        const string quote = "\"";
        /// <summary>
        /// The order given to the constructor; OnNavigated submits this object, while the page URL
        /// is built from App.Lastorder.
        /// </summary>
        private OrderModel myOrder;
        public CIBPaymentPage(OrderModel order)
        {
            InitializeComponent();
            myOrder = order;
            // Each query value is wrapped in literal double quotes, and the total uses "0.##", so
            // 12.5 becomes "12.5" and 40.00 becomes "40".
            WebView.Source = Constant.ShopService("https://payments-backend.example") + "/MobilePayment/PayPage?OrderId="+quote+ App.Lastorder.Id.ToString()
                +quote+"&OrderNumber="+quote+ App.Lastorder.OrderNumber + quote + "&TotalPaid=" + quote+App.Lastorder.TotalPaid.Value.ToString("0.##") + quote;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Shown as soon as the page appears, so it covers the wait until the first page load
            // completes in OnNavigated.
            syncIndicator.IsVisible = true;
            syncIndicator.IsRunning = true;
        }
        public void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            syncIndicator.IsVisible = true;
            syncIndicator.IsRunning = true;
        }
        public async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            syncIndicator.IsVisible = false;
            syncIndicator.IsRunning = false;
            string url = e.Url.ToString();
            // A lowercase substring test, so "succes" also matches "Success". Success is checked
            // first, so a URL holding both words counts as success.
            if (url.ToLower().Contains("succes"))
            {
                await this.SubmitOrder(myOrder);
            }
            else if (url.ToLower().Contains("fail"))
            {
                SimpleDialogNoTitleInverse simpleDialogNoTitleInverse = new SimpleDialogNoTitleInverse("DrariTra", "Sorry we couldn't submit your order now! Please try to contact with us to solve this problem.");
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(simpleDialogNoTitleInverse);
                MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            }
        }

        public async Task SubmitOrder(OrderModel order)
        {
            using (new ActivityIndicatorScope(syncIndicator, true))
            {
                try
                {
                    // Status and payment method are set on the object before the call, so they
                    // stay set even when the update fails or throws.
                    order.orderStatus = (int)OrderStatus.Submitted;
                    order.paymentMethod = (int?)Payment.CrediteCard;
                    OrderModelResponseModelBase orderResponse = await OrdersManager.DefaultManager.UpdateOrder(order);
                    if (orderResponse.IsSubmittedSuccessfully)
                    {
                        SimpleDialogNoTitleInverse simpleDialogNoTitleInverse = new SimpleDialogNoTitleInverse("DrariTra", "Your order has been added successfully" + Environment.NewLine + "تم إضافة طلبك بنجاح");
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(simpleDialogNoTitleInverse);
                        // The shared cart, price and discount reset only after a confirmed
                        // submission, so the next order starts empty.
                        App.Lastorder = new Order();
                        App.myCartList = new List<OrderItem>();
                        App.OrderPrice = 0;
                        App.OrderDiscount = 0;
                        MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                    }
                    else
                    {
                        // The home page replaces this page before the popup is pushed, so the
                        // error dialog appears over the home page.
                        MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                        string errors = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                        if (orderResponse?.Errors != null)
                        {
                            foreach (string error in orderResponse.Errors)
                            {
                                // Null or empty entries are skipped. Each other error goes on its
                                // own line after the fixed two-language header.
                                if (!string.IsNullOrEmpty(error))
                                {
                                    errors += error + Environment.NewLine;
                                }
                            }
                        }
                        SimpleDialogNoTitleInverse simpleDialogNoTitleInverse = new SimpleDialogNoTitleInverse("DrariTra", errors);
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(simpleDialogNoTitleInverse);
                    }
                }
                catch (Exception ex)
                {
                    MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                    SimpleDialogNoTitleInverse simpleDialogNoTitleInverse = new SimpleDialogNoTitleInverse("DrariTra", "Sorry we couldn't submit your order now! Please try to contact with us to solve this problem." + Environment.NewLine + ex.Message);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(simpleDialogNoTitleInverse);
                }
            }
        }

        /// <summary>
        /// Shows the indicator when created and hides it on disposal, but not before a delay
        /// started in the constructor has finished.
        /// </summary>
        private class ActivityIndicatorScope : IDisposable
        {
            private bool showIndicator;
            private ActivityIndicator indicator;
            private Task indicatorDelay;

            public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;

                if (showIndicator)
                {
                    // The delay starts with the scope. A 500 ms submission keeps the spinner up
                    // for the full 2000 ms, while a 3 s one hides it right after disposal.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    // An already completed task, so indicatorDelay is never null.
                    indicatorDelay = Task.FromResult(0);
                }
            }

            private void SetIndicatorActivity(bool isActive)
            {
                this.indicator.IsVisible = isActive;
                this.indicator.IsRunning = isActive;
            }

            public void Dispose()
            {
                if (showIndicator)
                {
                    // The hide runs as a continuation on the synchronization context current at
                    // disposal, and Dispose returns without waiting for it.
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }
    }
}
