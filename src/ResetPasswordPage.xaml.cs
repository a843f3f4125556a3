/*
 * Handles the last step of a password reset. The user enters the received code and a new password,
 * and the send handler checks connectivity, validates the fields, then submits a ClientModel built
 * with the phone number given to the constructor. On success it clears the stored login state and
 * pushes a login page. On failure or an exception it re-enables the button and shows a popup. The
 * nested scope class shows the activity indicator during the request.
 */
using System;
using System.Threading.Tasks;
using draritra.Resx;
using Rg.Plugins.Popup.Services;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        /// <summary>
        /// Phone number from the constructor, sent as the mobile field of the reset request.
        /// </summary>
        string phoneNum;
        public ResetPasswordPage(string phone)
        {
            InitializeComponent();
            phoneNum = phone;
        }

        /// <summary>
        /// Hides the earlier error as soon as the user edits the field.
        /// </summary>
        void newPasswordEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            newPassVldLbL.IsVisible = false;
        }

        void codeEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            codeVldLbL.IsVisible = false;
        }

        async void SendBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            // Without internet access no request is attempted; a no-connection page is pushed
            // instead.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Navigation.PushAsync(new NoInternetConnectionPage());
                return;
            }
            if (string.IsNullOrEmpty(codeEntry.Text))
            {
                SendBtn.IsEnabled = true;
                codeVldLbL.IsVisible = true;
                return;
            }

            if (string.IsNullOrEmpty(newPasswordEntry.Text))
            {
                SendBtn.IsEnabled = true;
                newPassVldLbL.Text = AppResources.StringNewPasswordRequired;
                newPassVldLbL.IsVisible = true;
                return;
            }

            // A password of 7 characters stops here with the too-short message; 8 or more passes.
            if (newPasswordEntry.Text.Length < 8 )
            {
                SendBtn.IsEnabled = true;
                newPassVldLbL.Text = AppResources.StringPasswordTooShort;
                newPassVldLbL.IsVisible = true;
                return;
            }

            // Submission stops while the confirmation label is visible; this handler only reads
            // that label's visibility and never sets it.
            if (confPassVldLbL.IsVisible)
            {
                SendBtn.IsEnabled = true;
                return;
            }

            // The using block disposes the scope after the try or catch finishes, so the indicator
            // is released on every path.
            using (new ActivityIndicatorScope(syncIndicator, true))
            {
                try
                {
                    // Disabled for the duration of the request to block repeat taps; each failing
                    // path re-enables it.
                    SendBtn.IsEnabled = false;

                    var model = new ClientModel()
                    {
                        mobile = phoneNum,
                        forgetPasswordCode = codeEntry.Text,
                        password = newPasswordEntry.Text

                    };

                    var result = await ClientManager.DefaultManager.ResetPasswordAsync(model);
                    // Comparing with true makes a null result count as a failure.
                    if (result?.IsSubmittedSuccessfully == true)
                    {
                        var popup = new SimpleDialogNoTitleInverse("DrariTra", "Your password has been reset!" + Environment.NewLine + "تم إعادة تعيين كلمة المرور الخاصة بك!");
                        await PopupNavigation.Instance.PushAsync(popup, true);
                        // Clears the logged-in flag and client id before the login page is shown.
                        UserSettings.IsLoggedUser = false;
                        UserSettings.ClientId = 0;
                        await Navigation.PushAsync(new NavigationPage(new LoginPage()));
                    }
                    else
                    {
                        SendBtn.IsEnabled = true;
                        var error = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                        // Each non-empty error string goes on its own line after the bilingual
                        // header; with no errors, the whole text is replaced by a generic message.
                        if (result?.Errors?.Count > 0)
                        {
                            foreach (var item in result?.Errors)
                            {
                                if (!string.IsNullOrEmpty(item))
                                {
                                    error += item + Environment.NewLine;
                                }
                            }
                        }
                        else 
                        {
                            error = "Sorry we couldn't reset your password now. Please try again later!";
                        }
                        
                        
                        var popup = new SimpleDialogNoTitleInverse("DrariTra", error);
                        await PopupNavigation.Instance.PushAsync(popup, true);

                    }
                }

                catch
                {
                    // Any exception from building or sending the request ends here with the same
                    // generic message.
                    SendBtn.IsEnabled = true;
                    var error = "Sorry we couldn't reset your password now. Please try again later!";
                    var popup = new SimpleDialogNoTitleInverse("DrariTra", error);
                    await PopupNavigation.Instance.PushAsync(popup, true);
                }
            }
        }

        #region Inner Classes

        /// <summary>
        /// Shows the indicator when constructed, and on disposal hides it no sooner than two
        /// seconds after construction.
        /// </summary>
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
                    // The delay starts now. If the request takes 500 ms, the indicator hides at
                    // about 2 s; if it takes 3 s, it hides right after disposal.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    // An already completed task, so nothing is delayed when the indicator is not
                    // shown.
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

                if (!showIndicator) return;

                // The continuation runs on the captured synchronization context, so the
                // indicator's properties are changed on the thread that disposed the scope; the
                // task is discarded, not awaited.
                _ = indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), TaskScheduler.FromCurrentSynchronizationContext());

            }
        }

        #endregion

    }
}
