/*
 * Code-behind for a menu page: the constructor stores a root-page callback and binds a view model
 * that shares the page's navigation. Tap handlers swap layout direction, open the login page
 * modally, or log out after a confirmation prompt.
 */
namespace draritra
{
    public partial class MainMenuPage : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Static, so each new page overwrites the callback stored by earlier ones.
        /// </summary>
        public static System.Action<Xamarin.Forms.Page> OpenPageAsRoot;

        public MainMenuPage(System.Action<Xamarin.Forms.Page> _openPageAsRoot)
        {
            this.InitializeComponent();

            OpenPageAsRoot = _openPageAsRoot;
            BindingContext = new MainMenuViewModel(Navigation, _openPageAsRoot);

        }

        private void ChangeLanguageTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            RtlSwapHelper.SwapDirection();
        }

        private async void logOutTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                bool answer = await DisplayAlert("DrariTra", Resx.AppResources.StringExiteMsg, "Yes", "No");
                if (answer)
                {
                    try
                    {
                        // Any Facebook client error is swallowed here so the local logout below
                        // still runs.
                        if (Plugin.FacebookClient.CrossFacebookClient.Current.IsLoggedIn)
                        {
                            Plugin.FacebookClient.CrossFacebookClient.Current.Logout();
                        }
                    }
                    catch { }
                    // The account is reset and stored settings cleared before the login page
                    // appears.
                    App.myAccount = new Client();
                    UserSettings.ClearAllData();
                    await Navigation.PushModalAsync(new Xamarin.Forms.NavigationPage(new LoginPage()));
                }
            }
            catch
            {

            }
        }

        private async void logInTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            await Navigation.PushModalAsync(new Xamarin.Forms.NavigationPage(new LoginPage()));
        }
    }
}
