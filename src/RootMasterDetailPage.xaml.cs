/*
 * Root master-detail page of the app: the menu pane is a MainMenuPage and the detail pane starts
 * as a NavigationPage around HomePage. The menu's name, email, profile picture and login/logout
 * rows are refreshed from UserSettings whenever the page appears, the menu pane opens or closes,
 * or the page gains focus. Appearing also starts a background store-version check that can prompt
 * the user to update.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;
using System;
using System.Threading.Tasks;
using draritra;
using Plugin.LatestVersion;
using Plugin.Settings;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootMasterDetailPage : MasterDetailPage
    {
        public RootMasterDetailPage()
        {
            InitializeComponent();
            // The menu gets LaunchPageInDetail as a callback, so picking an item there swaps this
            // page's detail and closes the menu.
            Master = new MainMenuPage(LaunchPageInDetail);
            Detail = new NavigationPage(new HomePage());
            IsPresentedChanged += RootPage_IsPresentedChanged;   
            // The handler's plain EventArgs parameter lets the same method serve both events.
            Focused += RootPage_IsPresentedChanged;
          
        }
        protected override void OnAppearing()
        {
            UpdateMenuData();
            // Discarded, not awaited: OnAppearing returns at once, and the check catches its own
            // exceptions.
            _ = CheckLatestVersion();
        }

        private void RootPage_IsPresentedChanged(object sender, EventArgs e)
        {
          
            UpdateMenuData();
         
        }

        private void UpdateMenuData()
        {
            // Any failure, such as a name not found in the menu page, ends the remaining updates
            // and is ignored.
            try
            {
                var label = Master.FindByName<Label>("NameLbL");
                label.Text = UserSettings.UserName;
              
                // This and the grid lookups go through the app's MainPage rather than this
                // instance, which match only while this page is MainPage.
                var image = (Application.Current.MainPage as MasterDetailPage).Master.FindByName<CircleCachedImage>("profilePic");
                image.Source = UserSettings.ClientImage;

             
                var emailLabel = Master.FindByName<Label>("EamilLbL");
                emailLabel.Text = UserSettings.Email;

                // Exactly one of the Logout and Login rows ends up visible.
                if (UserSettings.IsLoggedUser)
                {
                    var logoutGrid =  (Application.Current.MainPage as MasterDetailPage).Master.FindByName<Grid>("Logout");
                    logoutGrid.IsVisible = true;
                    var loginGrid =  (Application.Current.MainPage as MasterDetailPage).Master.FindByName<Grid>("Login");
                    loginGrid.IsVisible = false;
                 
                }
                else
                {
                    var logoutGrid =  (Application.Current.MainPage as MasterDetailPage).Master.FindByName<Grid>("Logout");
                    logoutGrid.IsVisible = false;
                    var loginGrid =  (Application.Current.MainPage as MasterDetailPage).Master.FindByName<Grid>("Login");
                    loginGrid.IsVisible = true;
                
                }
            }
            catch (Exception e)
            {
            }
        }

        void LaunchPageInDetail(Page page)
        {
            Detail = page;
            // Collapse the master pane. This is the same thing that toggle command does
            IsPresented = false;
        }

        void OnToggleRequest()
        {
            IsPresented = !IsPresented;
        }
        /// <summary>
        /// Returns true when the installed version is current or the check throws, and false when
        /// outdated whether or not the user chose Update.
        /// </summary>
        private async Task<bool> CheckLatestVersion()
        {
            try
            {

                if (!await CrossLatestVersion.Current.IsUsingLatestVersion())
                {
                    var respond = await DisplayAlert("DrariTra", "For a better user experience, please make sure to update the app and enjoy our new features. Please uninstall the old application after update if exists." + Environment.NewLine + "للحصول على تجربة مستخدم أفضل ، يرجى التأكد من تحديث التطبيق والاستمتاع بميزاتنا الجديدة. الرجاء إلغاء تثبيت التطبيق القديم بعد التحديث إذا كان موجودًا.", "Update", "Cancel");
                    if (respond)
                    {
                        await CrossLatestVersion.Current.OpenAppInStore();
                        return false;
                    }
                    return false;
                }
                else
                    return true;

            }
            catch
            {
                return true;
            }
        }

    }
}
