/*
 * A page that sends a phone number to ClientManager.DefaultManager.ForgetPasswordAsync and, when
 * the server accepts it, opens ResetPasswordPage with that number. Otherwise it shows the reason
 * in the validator label. Typing in the entry hides that label again. A nested disposable scope
 * shows the spinner while the request runs and keeps it up for at least two seconds.
 */
using System;
using System.Threading.Tasks;
using draritra.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPasswordPage : ContentPage
    {
        public ForgetPasswordPage()
        {
            InitializeComponent();
        }

        private void phoneEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            PhoneValidatorLbL.IsVisible = false;
        }

        private async void SendBtn_Clicked(object sender, EventArgs e)
        {
            // Disabled before the await so a second tap can't start a parallel request; every path
            // that stays on the page re-enables it, but success leaves it off because the page is
            // left.
            SendBtn.IsEnabled = false;
            if (string.IsNullOrEmpty(phoneEntry.Text))
            {
                SendBtn.IsEnabled = true;
                PhoneValidatorLbL.Text = AppResources.PhoneValidatorEntry;
                PhoneValidatorLbL.IsVisible = true;
                return;
            }
            else
            {
                using (new ActivityIndicatorScope(syncIndicator, true))
                {
                    var res = await ClientManager.DefaultManager.ForgetPasswordAsync(phoneEntry.Text);
                    if (res != null)
                    {
                        if (res.IsSubmittedSuccessfully)
                            await Navigation.PushAsync(new ResetPasswordPage(phoneEntry.Text));
                        else
                        {
                            // A fixed two-language heading, then each non-empty server error on
                            // its own line; with null or empty errors only the heading shows.
                            var errorMsg = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                            if (res.Errors != null)
                            {
                                foreach (string error in res.Errors)
                                {
                                    if (!string.IsNullOrEmpty(error))
                                        errorMsg += error + Environment.NewLine;
                                }
                            }
                            PhoneValidatorLbL.Text = errorMsg;
                            PhoneValidatorLbL.IsVisible = true;
                            SendBtn.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // A null result means the request produced no answer at all, unlike a
                        // server rejection above.
                        PhoneValidatorLbL.Text = "Sorry, We couldn't send forget password now!";
                        PhoneValidatorLbL.IsVisible = true;
                        SendBtn.IsEnabled = true;
                    }
                }
            }
        }

        class ActivityIndicatorScope : IDisposable
        {
            bool showIndicator;
            ActivityIndicator indicator;
            Task indicatorDelay;

			public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;

                if (showIndicator)
                {
                    // The timer starts when the spinner appears: if the call ends after 0.5 s the
                    // spinner stays about 1.5 s longer, and after 3 s it hides at once.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    indicatorDelay = Task.FromResult(0);
                }
            }

            void SetIndicatorActivity(bool isActive)
            {
                indicator.IsVisible = isActive;
                indicator.IsRunning = isActive;
            }

            public void Dispose()
            {
                if (showIndicator)
                {
                    // Hiding is queued after the delay, on the scheduler of the current
                    // synchronization context, so Dispose must run on a thread that has one, as
                    // the UI thread here does.
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }
    }
}
