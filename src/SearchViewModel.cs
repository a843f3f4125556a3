using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.Manager;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the search page: category suggestions while typing, then the items of a search (or
    /// of the filters chosen on FilterPage) from the server, a page of RowsPerPage at a time; a
    /// result's heart and cart icons act as a product list's.
    /// </summary>
    public class SearchViewModel : ItemsViewModel
    {
        const int RowsPerPage = 10;
        private readonly INavigation _navigation;
        FilterDTO _filter;
        SearchModelDTO _facets;

        public ICommand OnSearchCommand { get; private set; }
        public ICommand OnShowMoreCommand { get; private set; }
        public ICommand GoFilterPageCommand { get; private set; }
        public ICommand GotoItemDetailsCommand { get; private set; }

        public SearchViewModel(INavigation navigation) : base(navigation, null, null)
        {
            _navigation = navigation;
            // The parameter is a CategoryDTO only when a suggestion was tapped. Anything else
            // becomes null, and the search then runs with category 0.
            OnSearchCommand = new Command(async (e) => await Search(e as CategoryDTO));
            // Asks for the page after the last one loaded, with the same filter. That filter is
            // either the last search's or the one adopted from FilterPage.
            OnShowMoreCommand = new Command(async () => await LoadPage(_filter.page + 1));
            GoFilterPageCommand = new Command(async () => await GoFilterPage());
            GotoItemDetailsCommand = ItemSelectedCommand;
            CartitemCount = UserSettings.CartCount;
        }

        string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Suggestions are requested only when SetProperty reports a changed value, so
                // setting the same text again sends no request.
                if (SetProperty(ref _searchText, value))
                    LoadAutoComplete(value);
            }
        }

        List<CategoryDTO> _autoCompleteList;
        public List<CategoryDTO> AutoCompleteList
        {
            get { return _autoCompleteList; }
            set { SetProperty(ref _autoCompleteList, value); }
        }

        bool _autoListVisibile;
        public bool AutoListVisibile
        {
            get { return _autoListVisibile; }
            set { SetProperty(ref _autoListVisibile, value); }
        }

        ObservableCollection<Item> _itemsResult;
        public ObservableCollection<Item> ItemsResult
        {
            get { return _itemsResult; }
            set { SetProperty(ref _itemsResult, value); }
        }

        int _itemsCount;
        public int ItemsCount
        {
            get { return _itemsCount; }
            set { SetProperty(ref _itemsCount, value); }
        }

        bool _isMoreItems;
        public bool IsMoreItems
        {
            get { return _isMoreItems; }
            set { SetProperty(ref _isMoreItems, value); }
        }

        bool _noReults;
        public bool NoReults
        {
            get { return _noReults; }
            set { SetProperty(ref _noReults, value); }
        }

        bool _isFilters;
        public bool IsFilters
        {
            get { return _isFilters; }
            set { SetProperty(ref _isFilters, value); }
        }

        /// <summary>
        /// Suggestions for the typed text (GET SearchCategory); an answer for older text is ignored.
        /// </summary>
        async void LoadAutoComplete(string text)
        {
            List<CategoryDTO> list = null;
            if (!string.IsNullOrWhiteSpace(text))
            {
                var response = await ItemsManager.DefaultManager.GetAutoCompleteListAsync(text.Trim());
                list = response?.Result;
            }
            // The user may have typed again while the request was awaited. An answer for text that
            // is no longer current is dropped, so stale suggestions never replace newer ones.
            if (text != SearchText)
                return;
            // A blank text, a null response or a null result all give an empty list, which hides
            // the suggestions.
            AutoCompleteList = list ?? new List<CategoryDTO>();
            AutoListVisibile = AutoCompleteList.Count > 0;
        }

        /// <summary>
        /// Searches the typed text, within the suggested category when one was tapped.
        /// </summary>
        async Task Search(CategoryDTO category)
        {
            AutoListVisibile = false;
            // A new FilterDTO drops any filters chosen earlier on FilterPage.
            _filter = new FilterDTO { searchText = SearchText, categoryID = category?.Id ?? 0 };
            await LoadPage(1);
        }

        /// <summary>
        /// Page 1 replaces the results, a later page adds to them.
        /// </summary>
        async Task LoadPage(int page)
        {
            IsBusy = true;
            // Page and row count are written into the shared filter, because ShowResults reads the
            // page back from it.
            _filter.page = page;
            _filter.rowperpage = RowsPerPage;
            var response = await ItemsManager.DefaultManager.FilterSearchItemsAsync(_filter);
            IsBusy = false;
            if (response == null)
            {
                await Application.Current.MainPage.DisplayAlert("DrariTra", "The search failed, please try again.", "OK");
                return;
            }
            ShowResults(response);
        }

        void ShowResults(SearchModelDTOServiceResponse response)
        {
            var items = response.Result?.Items ?? new List<Item>();
            // A later page with no list yet is shown as a fresh list rather than added to nothing.
            if (_filter.page <= 1 || ItemsResult == null)
                ItemsResult = new ObservableCollection<Item>(items);
            else
                foreach (var item in items)
                    ItemsResult.Add(item);
            // Facets come only from a first page, so loading more keeps the filter options of the
            // search. A null Result on page 1 clears them and hides the filter button.
            if (_filter.page <= 1)
                _facets = response.Result;
            ItemsCount = response.TotalItems;
            // For example, page 2 of 3 leaves "show more" on, while page 3 of 3 turns it off.
            IsMoreItems = _filter.page < response.TotalPages;
            NoReults = ItemsResult.Count == 0;
            IsFilters = _facets != null;
        }

        /// <summary>
        /// Opens the filters of the last search; the filtered first page comes back from FilterPage.
        /// </summary>
        async Task GoFilterPage()
        {
            var page = new FilterPage(_facets.Specs, _facets.Categories, _facets.CompanyBrands, SearchText);
            ((FilterViewModel)page.BindingContext).CategoryID = _filter.categoryID;
            // Unsubscribing first keeps a single handler when the filters are opened again. The
            // source argument accepts messages only from this page's view model.
            MessagingCenter.Unsubscribe<FilterViewModel, SearchModelDTOServiceResponse>(this, FilterViewModel.FilterResultsMessage);
            MessagingCenter.Subscribe<FilterViewModel, SearchModelDTOServiceResponse>(this, FilterViewModel.FilterResultsMessage, (vm, response) =>
            {
                // The filter used on FilterPage is adopted so that "show more" continues the
                // filtered query.
                _filter = vm.Filter;
                ShowResults(response);
            }, (FilterViewModel)page.BindingContext);
            await _navigation.PushAsync(page);
        }
    }
}
