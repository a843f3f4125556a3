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
    /// Backs the filter page: the categories, brands and spec values of a search to tick, then the
    /// first page of the filtered search from the server, sent back to the search page.
    /// </summary>
    public class FilterViewModel : ObservableObject
    {
        public const string FilterResultsMessage = "FilterResults";
        const int RowsPerPage = 10;
        private readonly INavigation _navigation;
        readonly string _searchTxt;

        public ICommand ShowSpecsCommand { get; private set; }
        public ICommand OnFilterResultsCommand { get; private set; }

        public FilterViewModel(INavigation navigation, List<SpecsFilterDTO> specsFilters, List<Category> category, List<CompanyBrand> brands, string searchTxt) : base(true)
        {
            _navigation = navigation;
            _searchTxt = searchTxt;
            bool arabic = CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == LayoutDirection.Rtl;

            CategoryViews = (category ?? new List<Category>()).Select(c => new FilterOption { Id = c.Id, Name = arabic ? c.NameAr : c.Name }).ToList();
            BrandViews = (brands ?? new List<CompanyBrand>()).Select(b => new FilterOption { Id = b.Id, Name = arabic ? b.NameAr : b.Name }).ToList();
            SpecsFilterListView = (specsFilters ?? new List<SpecsFilterDTO>()).Select(s => new SpecsFilterView
            {
                Id = s.id,
                Specname = arabic ? s.specnameAr : s.specname,
                Values = ((arabic ? s.ValuesAr : s.ValuesEn) ?? new List<string>()).Select(v => new FilterOption { Id = s.id, Value = v }).ToList()
            }).ToList();
            Values = SpecsFilterListView.FirstOrDefault()?.Values;

            ShowSpecsCommand = new Command((e) => Values = (e as SpecsFilterView)?.Values);
            OnFilterResultsCommand = new Command(async () => await FilterResults());
            CartitemCount = UserSettings.CartCount;
        }

        public List<FilterOption> CategoryViews { get; private set; }
        public List<FilterOption> BrandViews { get; private set; }
        public List<SpecsFilterView> SpecsFilterListView { get; private set; }

        /// <summary>
        /// The values of the spec last tapped (the first spec at the start).
        /// </summary>
        List<FilterOption> _values;
        public List<FilterOption> Values
        {
            get { return _values; }
            set { SetProperty(ref _values, value); }
        }

        /// <summary>
        /// The filter of the last results, so the search page can ask for their next pages.
        /// </summary>
        public FilterDTO Filter { get; private set; }

        /// <summary>
        /// The category the search ran on (0: none); the filtered search stays within it.
        /// </summary>
        public int CategoryID { get; set; }

        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        int _cartitemCount;
        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value); }
        }

        async Task FilterResults()
        {
            var filter = new FilterDTO
            {
                searchText = _searchTxt,
                categoryID = CategoryID,
                categories = CategoryViews.Where(c => c.IsSelected).Select(c => c.Id).ToList(),
                brands = BrandViews.Where(b => b.IsSelected).Select(b => b.Id).ToList(),
                specs = SpecsFilterListView.SelectMany(s => s.Values).Where(v => v.IsSelected).Select(v => new SpecsValue { key = v.Id, value = v.Value }).ToList(),
                page = 1,
                rowperpage = RowsPerPage
            };
            IsBusy = true;
            var response = await ItemsManager.DefaultManager.FilterSearchItemsAsync(filter);
            IsBusy = false;
            if (response == null)
            {
                await Application.Current.MainPage.DisplayAlert("DrariTra", "The search failed, please try again.", "OK");
                return;
            }
            Filter = filter;
            MessagingCenter.Send(this, FilterResultsMessage, response);
            await _navigation.PopAsync();
        }
    }

    /// <summary>
    /// A category, brand (Id, Name) or spec value (spec Id, Value) the user can tick.
    /// </summary>
    public class FilterOption : ObservableObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }

        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }

    public class SpecsFilterView
    {
        public int Id { get; set; }
        public string Specname { get; set; }
        public List<FilterOption> Values { get; set; }
    }
}
