/*
 * Lets a user activate a client account by entering a code, which is copied into the client model
 * and sent through the client manager. The constructor clears the app-wide account, order, cart
 * and totals. When the reply shows the account as submitted and active, the returned model is
 * mapped onto App.myAccount, the side menu is updated, user settings are saved and the root page
 * becomes the home page. Every other outcome re-enables the button and shows a popup message. A
 * nested scope shows a busy indicator for the whole handler.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateClientPage : ContentPage
    {
        /// <summary>
        /// Model passed in by the caller; its verificationCode is overwritten from the entry before
        /// it is sent.
        /// </summary>
        private ClientModel myAccount;
        public ActivateClientPage(ClientModel clientModel)
        {
            InitializeComponent();
            myAccount = clientModel;
            // Starts a fresh session so an earlier account, last order, cart or totals do not
            // carry over; App.myAccount is only filled in after a successful activation.
            App.myAccount = new Client();
            App.Lastorder = new Order();
            App.myCartList = new System.Collections.Generic.List<OrderItem>();
            App.OrderPrice = 0;
            App.OrderDiscount = 0;
           
        }

        async void ActivationBtn_Clicked(object sender, EventArgs e)
        {
            // The indicator appears now and, on dispose, is hidden no sooner than two seconds
            // after this point.
            using (new ActivityIndicatorScope(syncIndicator, true))
            {
                try
                {
                    // Disabled to block repeat taps; each failure path turns it back on, while the
                    // success path leaves the page instead.
                    ActivationBtn.IsEnabled = false;

                    // An empty code shows the validation label and returns without calling the
                    // server.
                    if (string.IsNullOrEmpty(codeEntry.Text))
                    {
                        ActivationBtn.IsEnabled = true;
                        codeVldLbL.IsVisible = true;
                        return;
                    }

                    myAccount.verificationCode = codeEntry.Text;
                    var response = await ClientManager.DefaultManager.ActiviateClientAsync(myAccount);

                    

                    if (response != null)
                    {
                        // Both flags must be true. If either value is null, the cast throws and
                        // the outer catch shows the generic message.
                        if ((bool)response?.IsSubmittedSuccessfully && (bool)response?.Model?.isActive)
                        {
                            var dialog = new SimpleDialogNoTitleInverse("DrariTra", "The account has been activated"+Environment.NewLine+"تم تفعيل الحساب");
                            await this.Navigation.PushPopupAsync(dialog);

                            try
                            {
                                // Resets the global AutoMapper setup to a single
                                // ClientModel-to-Client map, then copies onto the existing
                                // App.myAccount object. A failure here is swallowed and leaves
                                // that object as the constructor made it.
                                AutoMapper.Mapper.Reset();
                                AutoMapper.Mapper.Initialize(cfg => cfg.CreateMap<ClientModel, Client>());
                                AutoMapper.Mapper.Map(response.Model, App.myAccount);
                            }
                            catch
                            {

                            }
                            try
                            {
                                // Menu controls are found by name on the master page. If the main
                                // page is not a MasterDetailPage or a name is missing, the
                                // exception is swallowed and the menu stays unchanged.
                                var nameLabel = ((Application.Current.MainPage as MasterDetailPage).Master).FindByName<Label>("NameLbL");
                                nameLabel.Text = App.myAccount.firstName + " " + App.myAccount.lastName;
                                var profilePic = ((Application.Current.MainPage as MasterDetailPage).Master).FindByName<CircleCachedImage>("profilePic");
                                profilePic.Source = App.myAccount.imageName == null ? "userImage.png" : App.myAccount.imageName;
                                var emailLabel = ((Application.Current.MainPage as MasterDetailPage).Master).FindByName<Label>("EamilLbL");
                                emailLabel.Text = App.myAccount.email;
                                var logoutGrid = ((Application.Current.MainPage as MasterDetailPage).Master).FindByName<Grid>("Logout");
                                logoutGrid.IsVisible = true;
                                var loginGrid = ((Application.Current.MainPage as MasterDetailPage).Master).FindByName<Grid>("Login");
                                loginGrid.IsVisible = false;
                            }
                            catch
                            {
                            }
                            UserSettings.IsLoggedUser = true;
                            // Null name parts become empty, so a first name with no last name is
                            // stored as that name plus a trailing space.
                            UserSettings.UserName = (App.myAccount.firstName == null ? string.Empty : App.myAccount.firstName) + " " + (App.myAccount.lastName == null ? string.Empty : App.myAccount.lastName);
                            UserSettings.Email = App.myAccount.email;
                            UserSettings.ClientId = response.Model.id;
                            UserSettings.ClientImage = (string.IsNullOrEmpty(response.Model.imageName) ? "userImage.png" : response.Model.imageName);
                            // The full reply model is kept as JSON so the client can be restored
                            // later.
                            UserSettings.SerializedClient = JsonConvert.SerializeObject(response.Model);
                            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
                            // The root is replaced first, then this modal page is closed.
                            await this.Navigation.PopModalAsync();

                        }
                        else
                        {

                            ActivationBtn.IsEnabled = true;

                            var message = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                            // The message starts with a bilingual header and adds one line per
                            // non-empty server error. With no errors, the whole message is
                            // replaced by a single English sentence.
                            if (response?.Errors?.Count > 0)
                            {
                                foreach (var item in response?.Errors)
                                {
                                    if (!string.IsNullOrEmpty(item))
                                    {
                                        message += item + Environment.NewLine;
                                    }
                                }

                            }
                            else
                            {
                                message = "Sorry we couldn't activiate your account now. Please try again later!";
                            }


                            var display = new SimpleDialogNoTitleInverse("DrariTra", message);
                            await this.Navigation.PushPopupAsync(display);

                        }
                    }
                    else
                    {
                        ActivationBtn.IsEnabled = true;

                        // something went wrong
                        string message = "Sorry we couldn't activiate your account now. Please try again later!";

                        var display = new SimpleDialogNoTitleInverse("DrariTra", message);
                        await this.Navigation.PushPopupAsync(display);
                    }
                }
                catch (Exception)
                {

                    ActivationBtn.IsEnabled = true;

                    // something went wrong
                    string message = "Sorry we couldn't activiate your account now. Please try again later!";

                    var display = new SimpleDialogNoTitleInverse("DrariTra", message);
                    await this.Navigation.PushPopupAsync(display);
                }

            }
        }

        /// <summary>
        /// Disposable helper that keeps an ActivityIndicator visible for at least two seconds, so a
        /// fast reply does not just flicker it.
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
                    // The timer starts at construction, so work that takes three seconds hides the
                    // spinner right away, while work that takes half a second keeps it until the
                    // two-second mark.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    // With no indicator shown, Dispose does nothing.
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
                    // Dispose does not wait. The hide runs as a continuation on the
                    // synchronization context captured here, which puts it back on the UI thread.
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }
    }
}
