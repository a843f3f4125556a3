/*
 * Fetches and posts product data against the shop service through one Refit client held by a
 * single static instance. Read calls pass an id or search text straight through and return the
 * service response. Price-match, rating and filter-search calls wrap their model in a request
 * envelope and return only its inner result. Every call has a 20-second timeout and turns any
 * exception, including cancellation, into debug output and a null return, so callers must
 * null-check. Filter search also removes unavailable brands and items, and those named "0", before
 * returning.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using draritra.OnlineServices;
using Newtonsoft.Json;
using Refit;
using System.Threading.Tasks;

namespace draritra.Manager
{
    public class ItemsManager
    {
        /// <summary>
        /// Built during type initialisation, which also constructs the client in the private
        /// constructor.
        /// </summary>
        static ItemsManager defaultInstance = new ItemsManager();
        private IItemsServices apiService;

        private ItemsManager()
        {
            // CurrentService is read once here, so the client keeps the address it had at
            // construction.
            apiService = RestService.For<IItemsServices>(CurrentService);
        }

        public static ItemsManager DefaultManager
        {
            get
            {
                return defaultInstance;
            }
            private set
            {
                defaultInstance = value;
            }
        }

        public string CurrentService => Constant.ShopService("https://shop.example");


        public async Task<ItemListServiceResponse> GetCategoryItemsAsync(int CatId)
        {
            
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            CancellationToken cancellationToken = source.Token;
            try
            {
                // Awaiting inside the try lets a failed or cancelled request be caught here;
                // returning the task unawaited would let the exception escape to the caller.
                return await apiService.GetCategoryItems(CatId, cancellationToken);

            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            // Reached only after an exception was logged.
            return null;

        }

        /// <summary>
        /// One product with its specs; null on any failure.
        /// </summary>
        public async Task<ItemServiceResponse> GetItemDetailsAsync(int Id)
        {
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            // Unlike GetCategoryItemsAsync, a single catch handles ApiException and timeouts
            // alike, with the same null result.
            try
            {
                return await apiService.GetItemDetails(Id, source.Token);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// The accessories sold with a product; null on any failure.
        /// </summary>
        public async Task<ItemsAccessoryListServiceResponse> GetRelatedAccessoriesAsync(int itemID)
        {
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            try
            {
                // Whatever the service returns, null included, is passed back unchanged.
                return await apiService.GetRelatedAccessories(itemID, source.Token);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// The clients' reviews of a product; null on any failure.
        /// </summary>
        public async Task<ItemRateListServiceResponse> GetItemRatesAsync(int itemID)
        {
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            try
            {
                return await apiService.GetItemRates(itemID, source.Token);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return null;
        }

        public async Task<StringResponseModelBase> SendPriceMatchAsync(PriceMatchModel priceMatchModel)
        {
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            CancellationToken cancellationToken = source.Token;
            try
            {
                // The @ prefix lets the C# keyword params serve as the property name, so the
                // envelope serialises with a "params" member holding the price-match model.
                var s = JsonConvert.SerializeObject(new OdooPriceMatchModel { @params = priceMatchModel });
                var response = await apiService.SendPriceMatch(new OdooPriceMatchModel { @params = priceMatchModel }, cancellationToken);
                // Only the inner result is returned; a null response yields null, just as a
                // failure does.
                return response?.result;
            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return null;
        }
        public async Task<ItemRateModelResponseModelBase> EvaluteProductAsync(draritra.ItemRateModel rateModel)
        {
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            CancellationToken cancellationToken = source.Token;
            try
            {
                var s = JsonConvert.SerializeObject(new OdooItemRateModel { @params = rateModel });
                // Same envelope as the price match, here carrying the rating model.
                var response = await apiService.EvaluteProduct(new OdooItemRateModel { @params = rateModel }, cancellationToken);
                return response?.result;
            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Categories whose name holds the typed text, as search suggestions; null on any failure.
        /// </summary>
        public async Task<CategoryDTOListServiceResponse> GetAutoCompleteListAsync(string searchText)
        {
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            try
            {
                // The search text is handed to the service unchanged; empty or null text is not
                // screened here.
                return await apiService.GetAutoCompleteList(searchText, source.Token);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return null;
        }

        public async Task<SearchModelDTOServiceResponse> FilterSearchItemsAsync(FilterDTO filterDTO)
        {
            
            var source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromSeconds(20));
            CancellationToken cancellationToken = source.Token;
            try
            {
                var s = JsonConvert.SerializeObject(new OdooFilterDTO { @params = filterDTO });
                // The filtering below edits this response object in place before its inner result
                // is returned.
                var response = await apiService.FilterSearchResult(new OdooFilterDTO { @params = filterDTO }, cancellationToken);


                // Filled only with brands that pass the same rule as CategoryManager.GetAllBrand:
                // name not "0" and id not in Constant.unAvilableBrand.
                var brandsList = new List<CompanyBrand>();
                // When brands are null or empty, the list is left as the service sent it, whether
                // null or empty.
                if (response != null && response.result?.Result?.CompanyBrands?.Count > 0)
                {
                    foreach (var item in response?.result?.Result?.CompanyBrands)
                    {
                        if (item.Name != "0" && Constant.unAvilableBrand.IndexOf(item.Id) == -1)
                            brandsList.Add(item);
                    }

                    response.result.Result.CompanyBrands = brandsList;
                }

                var listOfItems = new List<Item>();
                // Items are filtered the same way, by BrandName and CompanyBrandID; for example,
                // an item with BrandName "0", or with CompanyBrandID 7 where 7 is listed, is
                // dropped.
                if (response != null && response.result?.Result?.Items?.Count > 0)
                {
                    foreach (var item in response?.result?.Result?.Items)
                    {
                        // An item without a brand id is kept unless its brand is named "0".
                        if (item.BrandName != "0" && Constant.unAvilableBrand.IndexOf(item.CompanyBrandID ?? 0) == -1)  
                            listOfItems.Add(item);
                    }

                    // Replaces the item list even when every item was dropped, leaving an empty
                    // list.
                    response.result.Result.Items = listOfItems;
                }

                                
                // Returns the inner result, or null if the service sent no response.
                return response?.result;
                
            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            // Every caught failure, timeouts included, ends here with null.
            return null;
        }

                

    }
}
