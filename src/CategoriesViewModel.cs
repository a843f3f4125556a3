/*
 * Drives a list of categories and what a tap opens: the top-level list from App.CategoriesList, a
 * category's children, or a brand's categories. The constructors chain, each adding one field;
 * every constructor that takes a list sets _isRoot back to false, so only the navigation-only page
 * reloads an empty list in LoadClientData. A category tap goes through OpenCategory, which pushes
 * a sub-category page for the children or falls through to OpenCategoryItems for the products; the
 * sub-category and see-all taps go straight to the products. _brandId decides where children come
 * from and whether products are filtered.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.Manager;
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the category pages: a list of categories (the parents, a category's children or a
    /// brand's categories); a tap opens the children, or the products when there are none.
    /// </summary>
    public class CategoriesViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        /// <summary>
        /// True only for the navigation-only constructor; the list-taking constructors chain
        /// through it and then set this to false.
        /// </summary>
        private readonly bool _isRoot;
        private List<Item> _parentItems;
        /// <summary>
        /// 0 means no brand; a nonzero id makes taps use the category's own Childs and keep only
        /// products whose CompanyBrandID matches.
        /// </summary>
        private int _brandId;

        public ICommand CategorySelectedCommand { get; private set; }
        public ICommand SubCategorySelectedCommand { get; private set; }
        public ICommand OnSeeAllCommand { get; private set; }
        public ICommand LoadClientDataCommand { get; private set; }

        public CategoriesViewModel(INavigation navigation) : base(true)
        {
            _navigation = navigation;
            _isRoot = true;
            Categories = App.CategoriesList;
            CategorySelectedCommand = new Command(async c => await SelectCategory(c as Category));
            SubCategorySelectedCommand = new Command(async c => await OpenItems(c as Category));
            OnSeeAllCommand = new Command(async c => await OpenItems(c as Category));
            LoadClientDataCommand = new Command(async () => await LoadClientData());
        }

        /// <summary>
        /// Chains to the root constructor first, so the commands are built there and only the list,
        /// the name and _isRoot change here.
        /// </summary>
        public CategoriesViewModel(List<Category> subCategories, INavigation navigation, string parentCategoryName) : this(navigation)
        {
            _isRoot = false;
            Categories = subCategories;
            ParentCategoryName = parentCategoryName;
        }

        public CategoriesViewModel(List<Category> subCategories, List<Item> parentItems, string parentCategoryName, INavigation navigation) : this(subCategories, navigation, parentCategoryName)
        {
            _parentItems = parentItems;
        }

        public CategoriesViewModel(List<Category> subCategories, INavigation navigation, string parentCategoryName, int brandId) : this(subCategories, navigation, parentCategoryName)
        {
            _brandId = brandId;
        }

        public CategoriesViewModel(List<Category> subCategories, List<Item> parentItems, string parentCategoryName, INavigation navigation, int brandId) : this(subCategories, parentItems, parentCategoryName, navigation)
        {
            _brandId = brandId;
        }

        List<Category> _categories;
        public List<Category> Categories
        {
            get { return _categories; }
            set
            {
                SetProperty(ref _categories, value);
                // Null and empty both count as no categories, so the page can show its empty state
                // in either case.
                IsNoCategories = value == null || value.Count == 0;
            }
        }

        string _parentCategoryName;
        public string ParentCategoryName
        {
            get { return _parentCategoryName; }
            set { SetProperty(ref _parentCategoryName, value); }
        }

        bool _isNoCategories;
        public bool IsNoCategories
        {
            get { return _isNoCategories; }
            set { SetProperty(ref _isNoCategories, value); }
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
        /// The cart badge; the top list loads the parent categories if Home has not yet.
        /// </summary>
        async Task LoadClientData()
        {
            // Read again on each run of the command, so the badge shows UserSettings' current
            // count rather than the one at construction.
            CartitemCount = UserSettings.CartCount;
            // Only the top list reloads, and only while it is empty; after the await,
            // App.CategoriesList is read again into Categories.
            if (_isRoot && (Categories == null || Categories.Count == 0))
            {
                IsBusy = true;
                await CategoryManager.DefaultManager.GetAllParentCategory();
                Categories = App.CategoriesList;
                IsBusy = false;
            }
        }

        async Task SelectCategory(Category category)
        {
            IsBusy = true;
            await OpenCategory(_navigation, category, _brandId);
            IsBusy = false;
        }

        async Task OpenItems(Category category)
        {
            IsBusy = true;
            await OpenCategoryItems(_navigation, category, _brandId);
            IsBusy = false;
        }

        /// <summary>
        /// A category's children (a brand's are already in Childs) on a sub-category page, or its
        /// products when it has none.
        /// </summary>
        public static async Task OpenCategory(INavigation navigation, Category category, int brandId)
        {
            // With a brand, the children already in Childs are used; without one, they are fetched
            // by the category's Id, and a null response gives null.
            var childs = brandId != 0 ? category.Childs : (await CategoryManager.DefaultManager.GetChildCategories(category.Id))?.result;
            // Null and empty children both fall through to the products, e.g. a category with no
            // children pushes ItemsCategoriesPage instead of a sub-category page.
            if (childs?.Count > 0)
                await navigation.PushAsync(new SubCategoriesPage(childs, NameOf(category), brandId));
            else
                await OpenCategoryItems(navigation, category, brandId);
        }

        /// <summary>
        /// The products of a category (only the brand's when a brand is chosen).
        /// </summary>
        public static async Task OpenCategoryItems(INavigation navigation, Category category, int brandId)
        {
            // A null response becomes an empty list, so the products page still opens, with
            // nothing in it.
            var items = (await ItemsManager.DefaultManager.GetCategoryItemsAsync(category.Id))?.result ?? new List<Item>();
            if (brandId != 0)
                items = items.Where(i => i.CompanyBrandID == brandId).ToList();
            await navigation.PushAsync(new ItemsCategoriesPage(items, NameOf(category)));
        }

        static string NameOf(Category category)
        {
            // A left-to-right culture shows Name; any other layout direction shows NameAr.
            return CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == LayoutDirection.Ltr
                ? category.Name : category.NameAr;
        }
    }
}
