using System.Collections.Generic;
using Xamarin.Forms;

namespace draritra
{
    public partial class App : Application
    {
        // Data Container

        //Main Facility Category List Of All Departments
        public static List<Category> CategoriesList;
        // Brnads Category From Departments
        public static List<CompanyBrand> BrandList;
        // My Wish List
        public static List<Item> myWishList;
        
        // My Cart List
        public static List<OrderItem> myCartList;
        // Latest Products
        public static List<Item> LatestItem;
        // Intro
        public static bool IntroShowed = false;
        //Account
        public static Client myAccount;
        //Prices When Checkout
        public static double OrderPrice;
        public static double OrderDiscount;

        public static Order Lastorder;


        public App()
        {
            InitializeComponent();
            Resources.Add("CheckboxHeartTemplate", new ControlTemplate(CreateCheckTemplateContent));

            // Every new App instance resets the shared static state: the cart, wish list and last
            // order are discarded and the lists start empty rather than null.
            IntroShowed = UserSettings.IntroShowed;
            // A logged-in client's account is read back from the one stored at login.
            myAccount = string.IsNullOrEmpty(UserSettings.SerializedClient) ? new Client() : Newtonsoft.Json.JsonConvert.DeserializeObject<Client>(UserSettings.SerializedClient);
            CategoriesList = new List<Category>();
            
            
          
            BrandList = new List<CompanyBrand>();
            myWishList = new List<Item>();
            myCartList = new List<OrderItem>();
            LatestItem = new List<Item>();
            Lastorder=new Order();
            // Checkout totals start at zero until a checkout sets them.
            OrderPrice = 0.00;
            OrderDiscount = 0.00;
            // First page loaded

            #region Localization

            Resources["DefaultStringResources"] = new Resx.AppResources();
            #endregion
            MainPage = GetMainPage();
            CultureSettings.Initialize(new string[]
            {
                "en", // english
                "ar", // arabic
            });

            // This must run after MainPage is assigned, because it is handed the current MainPage.
            RtlSwapHelper.Initialize(MainPage);
        }
       

        protected override async void OnStart()
        {
            // The welcome page shows over the app on its first start on this phone.
            if (!IntroShowed)
            {
                IntroShowed = UserSettings.IntroShowed = true;
                await MainPage.Navigation.PushModalAsync(new WelcomeStarterPage());
            }
        }
      

        /// <summary>
        /// Each call builds a fresh RootMasterDetailPage, so assigning the result replaces the
        /// navigation stack instead of reusing it.
        /// </summary>
        public static Page GetMainPage()
        {
            return new RootMasterDetailPage();
        }

    }
}
