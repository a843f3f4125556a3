using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.Manager;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the product details: the product with its specs, its accessories and its reviews
    /// from the server, and the cart badge.
    /// </summary>
    public class ProductViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        private readonly int _itemId;

        public ICommand GetItemDetailsCommand { get; private set; }

        public ProductViewModel(INavigation navigation, int itemId) : base(true)
        {
            _navigation = navigation;
            _itemId = itemId;
            // Read once at construction; the badge does not follow later cart changes.
            CartitemCount = App.myCartList.Count;
            // The command is not run here; the page has to execute it to load the details.
            GetItemDetailsCommand = new Command(async () => await GetItemDetails());
        }

        Item _item;
        public Item Item
        {
            get { return _item; }
            set { SetProperty(ref _item, value); }
        }

        List<Item> _accessories;
        public List<Item> Accessories
        {
            get { return _accessories; }
            set { SetProperty(ref _accessories, value); }
        }

        List<ItemRate> _rates;
        public List<ItemRate> Rates
        {
            get { return _rates; }
            set { SetProperty(ref _rates, value); }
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

        async Task GetItemDetails()
        {
            IsBusy = true;
            // All three requests start before any await, so they run at the same time and the wait
            // is as long as the slowest one.
            var details = ItemsManager.DefaultManager.GetItemDetailsAsync(_itemId);
            var accessories = ItemsManager.DefaultManager.GetRelatedAccessoriesAsync(_itemId);
            var rates = ItemsManager.DefaultManager.GetItemRatesAsync(_itemId);
            Item = (await details)?.Result;
            // Only each accessory record's ChildItem is kept. A null result leaves Accessories
            // null.
            Accessories = (await accessories)?.Result?.Select(a => a.ChildItem).ToList();
            Rates = (await rates)?.Result;
            IsBusy = false;
        }
    }
}
