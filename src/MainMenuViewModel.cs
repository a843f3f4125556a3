/*
 * Builds the side menu and opens the page a tapped row names. LoadEntries creates every
 * MainMenuEntry anew, so each reads its title in the current culture. It runs again on each
 * culture change, together with the direction flags. Selecting a row runs OpenEntry, which creates
 * the page (through the async factory where one is set) and either hands it to the root-replacing
 * action from the constructor or pushes it on the detail's stack. The QR entry's factory returns
 * no page when the scan gives no code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using draritra.Resx;
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the side menu: its entries, each opening its page as the new detail root (the
    /// account edits over the current screen), and the language labels.
    /// </summary>
    public class MainMenuViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        private readonly Action<Page> _openPageAsRoot;

        public MainMenuViewModel(INavigation navigation, Action<Page> openPageAsRoot) : base(false)
        {
            _navigation = navigation;
            _openPageAsRoot = openPageAsRoot;
            LoadEntries();
            // Entries hold their titles as fixed text, so a language change must rebuild the list
            // rather than just refresh it.
            CultureSettings.CultureService.CurrentCultureChanged += (sender, args) => LoadEntries();
        }

        List<MainMenuEntry> _mainMenuEntries;
        public List<MainMenuEntry> MainMenuEntries
        {
            get { return _mainMenuEntries; }
            set { SetProperty(ref _mainMenuEntries, value); }
        }

        MainMenuEntry _mainMenuSelectedItem;
        public MainMenuEntry MainMenuSelectedItem
        {
            get { return _mainMenuSelectedItem; }
            set
            {
                // Opening and then clearing the selection lets the same row be tapped again. The
                // nested set to null raises a change but opens nothing, because of the null check.
                if (SetProperty(ref _mainMenuSelectedItem, value) && value != null)
                {
                    OpenEntry(value);
                    MainMenuSelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Read from the culture each time rather than stored; LoadEntries raises both flags so
        /// bindings re-read them after a culture change.
        /// </summary>
        public bool IsLtr => CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == LayoutDirection.Ltr;

        public bool IsRtl => !IsLtr;

        public bool IsIconFont => true;

        void LoadEntries()
        {
            MainMenuEntries = new List<MainMenuEntry>
            {
                new MainMenuEntry(nameof(AppResources.PageTitleHome), "\uE9B3", () => new HomePage()),
                new MainMenuEntry(nameof(AppResources.PageTitleCategories), "\uE8F0", () => new CategoriesPage()),
                new MainMenuEntry(nameof(AppResources.PageTitleBrands), "\uE8F1", () => new CompanyBrandPage()),
                new MainMenuEntry(nameof(AppResources.PageTitleMyOrders), "\uE9F6", () => new MyOrderPage()),
                new MainMenuEntry(nameof(AppResources.PageTtitleFavoriteList), "\uE9B8", () => new WishListPage()),
                new MainMenuEntry(nameof(AppResources.PageTitleUpdateName), "\uE9CB", () => new UpdateClientNamePage()) { OverCurrentPage = true },
                new MainMenuEntry(nameof(AppResources.PageTitleUpdateDefaultAddress), "\uE9B4", () => new UpdateClientAddressPage()) { OverCurrentPage = true },
                new MainMenuEntry(nameof(AppResources.PageTitleChangePassword), "\uE98D", () => new UpdateClientPasswordPage()) { OverCurrentPage = true },
                new MainMenuEntry(nameof(AppResources.PageTitlePayment), "\uE955", () => new PaymentPage()),
                new MainMenuEntry(nameof(AppResources.PageTitleScanQR), "\uE974", ScanInvoice),
                new MainMenuEntry(nameof(AppResources.PageTitleOurCustomers), "\uE9B0", () => new OurCustomerPage()),
                new MainMenuEntry(nameof(AppResources.PageTitleAboutUs), "\uE92E", () => new AboutUsPage()),
                new MainMenuEntry(nameof(AppResources.PageTitleContactUs), "\uE9AA", () => new ContactUsPage()),
            };
            OnPropertyChanged(nameof(IsLtr));
            OnPropertyChanged(nameof(IsRtl));
        }

        async void OpenEntry(MainMenuEntry entry)
        {
            // A row has either an async or a plain factory, and the async one is used when it is
            // set.
            var page = entry.CreatePageAsync != null ? await entry.CreatePageAsync() : entry.CreatePage();
            if (page == null)
                return;
            if (entry.OverCurrentPage)
            {
                // The app's main page is cast to MasterDetailPage. The menu is hidden and the page
                // is pushed on the detail's navigation, so Back returns to the current screen.
                var root = (MasterDetailPage)Application.Current.MainPage;
                root.IsPresented = false;
                await root.Detail.Navigation.PushAsync(page);
            }
            else
                _openPageAsRoot(new NavigationPage(page));
        }

        /// <summary>Scans an invoice's QR code with the camera; closing the scanner opens nothing.</summary>
        async Task<Page> ScanInvoice()
        {
            // An empty or null code means the scanner was closed, so no page opens.
            var code = await DependencyService.Get<IQrCodeScanner>().ScanAsync();
            return string.IsNullOrEmpty(code) ? null : new ScanQRPage(code);
        }
    }

    /// <summary>
    /// One menu row: its title in the current language, its icon glyph and the page it opens.
    /// </summary>
    public class MainMenuEntry
    {
        public MainMenuEntry(string titleKey, string icon, Func<Page> createPage)
        {
            // The title is looked up once, here, in the culture that is current at construction.
            Name = AppResources.ResourceManager.GetString(titleKey, CultureSettings.CultureService.CurrentCulture);
            Icon = icon;
            CreatePage = createPage;
        }

        /// <summary>
        /// The null is cast so the call binds to the Func&lt;Page&gt; constructor. CreatePage stays
        /// null and OpenEntry uses CreatePageAsync.
        /// </summary>
        public MainMenuEntry(string titleKey, string icon, Func<Task<Page>> createPageAsync) : this(titleKey, icon, (Func<Page>)null)
        {
            CreatePageAsync = createPageAsync;
        }

        public string Name { get; }

        public string Icon { get; }

        public bool IsIconFont => true;

        public Func<Page> CreatePage { get; }

        public Func<Task<Page>> CreatePageAsync { get; }

        /// <summary>The page opens over the current screen, so that going back returns there.</summary>
        public bool OverCurrentPage { get; set; }
    }
}
