/*
 * Loads the Home dashboard's data and routes taps on it. LoadAllData asks CategoryManager for
 * parent categories, brands and latest items at once, then copies the lists left in App's static
 * fields into the bound properties. LoadClientData refreshes the cart and wish list through the
 * order and favourite managers and shows the stored cart count. The selection commands hand the
 * tapped object to the category and brand view models' openers, or push the product details page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.Manager;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the Home dashboard: parent categories, brands and latest items from the server.
    /// </summary>
    public class HomeViewModel : ObservableObject
    {
        private readonly INavigation _navigation;

        public ICommand LoadAllDataCommand { get; private set; }
        public ICommand LoadClientDataCommand { get; private set; }
        public ICommand CategorySelectedCommand { get; private set; }
        public ICommand BrandSelectedCommand { get; private set; }
        public ICommand PopularItemSelectedCommand { get; private set; }

        /// <summary>
        /// Passes true to the base, so SetProperty compares and assigns under a lock.
        /// </summary>
        public HomeViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;
            LoadAllDataCommand = new Command(async () => await LoadAllData());
            LoadClientDataCommand = new Command(async () => await LoadClientData());
            CategorySelectedCommand = new Command(async category => await CategoriesViewModel.OpenCategory(_navigation, category as Category, 0));
            BrandSelectedCommand = new Command(async brand => await CompanyBrandViewModel.OpenBrand(_navigation, brand as CompanyBrand));
            PopularItemSelectedCommand = new Command(async item => await _navigation.PushAsync(new ProductDetailPage(item as Item)));
        }

        /// <summary>
        /// Offers carousel; no route of the server supplies offers, so it stays empty.
        /// </summary>
        public List<object> Slides { get; } = new List<object>();

        List<Category> _categories;
        public List<Category> Categories
        {
            get { return _categories; }
            set { SetProperty(ref _categories, value); }
        }

        /// <summary>
        /// Starts as an empty list, while Categories and PopularItems stay null until LoadAllData
        /// runs.
        /// </summary>
        List<CompanyBrand> _companyBrands = new List<CompanyBrand>();
        public List<CompanyBrand> CompanyBrands
        {
            get { return _companyBrands; }
            set { SetProperty(ref _companyBrands, value); }
        }

        List<Item> _popularItems;
        public List<Item> PopularItems
        {
            get { return _popularItems; }
            set { SetProperty(ref _popularItems, value); }
        }

        int _cartitemCount;
        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value); }
        }

        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// The logged-in client's cart and wish list; the badge shows the cart's line count.
        /// </summary>
        async Task LoadClientData()
        {
            // A guest, or a login whose client id is still 0, skips both server calls; the badge
            // is still set from the stored count.
            if (UserSettings.IsLoggedUser && UserSettings.ClientId != 0)
            {
                await OrdersManager.DefaultManager.GetCartItems();
                await FavoriteManager.DefaultManager.GetWishListItemsAsync();
            }
            CartitemCount = UserSettings.CartCount;
        }

        async Task LoadAllData()
        {
            IsBusy = true;
            // The three requests run concurrently, and the App lists below are read only after all
            // three have completed.
            await Task.WhenAll(CategoryManager.DefaultManager.GetAllParentCategory(),
                CategoryManager.DefaultManager.GetAllBrand(),
                CategoryManager.DefaultManager.GetLatest());
            // Assigning the same list instance as before raises no change, because SetProperty
            // compares by equality.
            Categories = App.CategoriesList;
            CompanyBrands = App.BrandList;
            PopularItems = App.LatestItem;
            IsBusy = false;
        }
    }
}
