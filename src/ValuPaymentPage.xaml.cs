/*
 * A web view loads a payment URL, and the URL of each finished navigation decides what happens
 * next. A URL containing "succes" submits the stored order through OrdersManager. A URL containing
 * "fail" shows an apology popup and returns to the home page. SubmitOrder marks the order as
 * submitted and sends it. On success it clears the app-wide cart state. In every outcome it opens
 * a new home page as root and shows a popup. The page's activity indicator is shown while pages
 * load and hidden once each navigation completes.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValuPaymentPage : ContentPage
	{
        /// <summary>
        /// Held from the constructor so OnNavigated can submit it after the payment site redirects.
        /// </summary>
        private OrderModel myOrder;
        public ValuPaymentPage (OrderModel order, string paymentUrl)
		{
			InitializeComponent ();
            myOrder = order;
            WebView.Source = paymentUrl;
		}

        /// <summary>
        /// Shows the indicator when created and hides it on Dispose, but not before two seconds
        /// have passed since creation; disposing after that hides it at once.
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
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    // An already-completed task keeps indicatorDelay non-null, though Dispose only
                    // uses it when showIndicator is true.
                    indicatorDelay = Task.FromResult(0);
                }
            }

            private void SetIndicatorActivity(bool isActive)
            {
                indicator.IsVisible = isActive;
                indicator.IsRunning = isActive;
            }

            public void Dispose()
            {
                if (showIndicator)
                {
                    // The continuation is scheduled on the synchronization context of the thread
                    // calling Dispose, so that thread must have one, such as the UI thread, for
                    // the indicator to be updated there.
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Shown before the first page loads; OnNavigated hides it.
            syncIndicator.IsVisible = true;
            syncIndicator.IsRunning = true;
        }

        public void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            syncIndicator.IsVisible = true;
            syncIndicator.IsRunning = true;
        }

        /// <summary>
        /// The match is a case-insensitive substring test on the whole URL, so ".../Success?id=1"
        /// matches "succes". Success is tested first, so a URL containing both words submits the
        /// order.
        /// </summary>
        public async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
           
            syncIndicator.IsVisible = false;
            syncIndicator.IsRunning = false;
            string check = e.Url.ToString();

            if (check.ToLower().Contains("succes"))
            {
                await SubmitOrder(myOrder);
            }
            else if(check.ToLower().Contains("fail"))
            {
                SimpleDialogNoTitleInverse popPage = new SimpleDialogNoTitleInverse("DrariTra", "Sorry we couldn't submit your order now! Please try to contact with us to solve this problem.");
                await PopupNavigation.Instance.PushAsync(popPage, true);
                // Replacing the root discards this page and its web view.
                MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            }
        }

        public async Task SubmitOrder(OrderModel order)
        {
            try
            {
               
                IsBusy = true;
                // The caller's order object is changed in place, so these fields stay set even if
                // the update fails.
                order.orderStatus = (int)OrderStatus.Submitted;
                order.paymentMethod = (int)Payment.Vlau;
                var response = await OrdersManager.DefaultManager.UpdateOrder(order);
                IsBusy = false;

                if (response.IsSubmittedSuccessfully)
                {
                    SimpleDialogNoTitleInverse popPage = new SimpleDialogNoTitleInverse("DrariTra", "Your order has been added successfully" + Environment.NewLine + "تم إضافة طلبك بنجاح");
                    await PopupNavigation.Instance.PushAsync(popPage, true);
                    // Resets the global cart so the next order starts empty.
                    App.Lastorder = new Order();
                    App.myCartList = new List<OrderItem>();
                    App.OrderPrice = 0;
                    App.OrderDiscount = 0;
                    MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                }
                else
                {
                    // Home opens first, and the error popup is then shown over the new root.
                    MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                    string errMssg = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                    // Blank entries are skipped; Errors {"Out of stock", ""} adds only "Out of
                    // stock" after the two header lines.
                    foreach (string error in response?.Errors)
                    {
                        if (!string.IsNullOrEmpty(error))
                        {
                            errMssg += error + Environment.NewLine;
                        }
                    }
                    SimpleDialogNoTitleInverse popPage = new SimpleDialogNoTitleInverse("DrariTra", errMssg);
                    await PopupNavigation.Instance.PushAsync(popPage, true);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the update or from a popup land here, and the exception message
                // is appended to the apology.
                IsBusy = false;
                MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                SimpleDialogNoTitleInverse popPage = new SimpleDialogNoTitleInverse("DrariTra", "Sorry we couldn't submit your order now! Please try to contact with us to solve this problem." + Environment.NewLine + e.Message);
                await PopupNavigation.Instance.PushAsync(popPage, true);
            }
        }
	}
}
