/*
 * Shows a list of brands and, on a tap, fetches the categories that carry the chosen brand and
 * pushes them on a sub-category page. OpenBrand is static and takes the navigation to push on, so
 * it can be called without an instance; it passes brand.Id along with the list, and the page title
 * follows the culture's layout direction.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.Manager;
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the brands page: the brands, and a tap opens the brand's categories.
    /// </summary>
    public class CompanyBrandViewModel : ObservableObject
    {
        private readonly INavigation _navigation;

        public ICommand BrandSelectedCommand { get; private set; }

        public CompanyBrandViewModel(INavigation navigation, List<CompanyBrand> companyBrands) : base(true)
        {
            _navigation = navigation;
            CompanyBrands = companyBrands;
            BrandSelectedCommand = new Command(async brand =>
            {
                // Stays true through both the fetch and the push, and clears only once the new
                // page has been pushed.
                IsBusy = true;
                await OpenBrand(_navigation, brand as CompanyBrand);
                IsBusy = false;
            });
        }

        List<CompanyBrand> _companyBrands;
        public List<CompanyBrand> CompanyBrands
        {
            get { return _companyBrands; }
            set { SetProperty(ref _companyBrands, value); }
        }

        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// The categories that hold the brand's products, each with its children of that brand.
        /// </summary>
        public static async Task OpenBrand(INavigation navigation, CompanyBrand brand)
        {
            // A null response becomes an empty list, so the sub-category page still opens, showing
            // no categories.
            var categories = (await CategoryManager.DefaultManager.GetBrandCategories(brand.Id))?.result ?? new List<Category>();
            var name = CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == LayoutDirection.Ltr
                ? brand.Name : brand.NameAr;
            await navigation.PushAsync(new SubCategoriesPage(categories, name, brand.Id));
        }
    }
}
