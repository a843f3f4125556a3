/*
 * Loads category, brand and latest-item data from the shop service through one Refit client held
 * by a single static instance. Three methods write their results into static lists on App and
 * return nothing. The brand-category and child-category lookups hand their response back to the
 * caller instead. Each call has its own timeout, and every failure, including a timeout, is only
 * written to debug output. Callers therefore see either unchanged App data or a null result, never
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using draritra.OnlineServices;
using Refit;
using System.Threading.Tasks;

namespace draritra.Manager
{
    public class CategoryManager
    {
        /// <summary>
        /// Created during type initialisation, so the private constructor and its client are built
        /// once, before DefaultManager is first read.
        /// </summary>
        static CategoryManager defaultInstance = new CategoryManager();
        private ICategoryServices apiService;

        private CategoryManager()
        {
            // The base address is read from CurrentService only here, so later changes to what
            // Constant.ShopService returns do not reach this client.
            apiService = RestService.For<ICategoryServices>(CurrentService);
        }

        public static CategoryManager DefaultManager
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

        public async Task GetAllParentCategory()
        {
            try
            {
                var source = new CancellationTokenSource();
                // When the 20 seconds pass, the token is cancelled and the awaited call throws;
                // the general catch below logs that.
                source.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken cancellationToken = source.Token;
                var response = await apiService.GetAllParents(cancellationToken);
                // A null response sets CategoriesList to null, whereas an exception leaves the
                // previous list in place.
                App.CategoriesList = response?.result;
            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine("ApiException:" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Exception:" + ex.Message);
            }
        }

        public async Task GetAllBrand()
        {
            try
            {
                var source = new CancellationTokenSource();
                // Brands get a shorter 10-second limit than the other lookups.
                source.CancelAfter(TimeSpan.FromSeconds(10));
                CancellationToken cancellationToken = source.Token;
                var response = await apiService.GetAllBrands(cancellationToken);
                // Without a body the brands already loaded are kept.
                if (response?.Result == null)
                    return;

                // The list is replaced before iterating.
                App.BrandList = new List<CompanyBrand>();
                foreach (var item in response?.Result)
                {
                    // A brand is dropped if its name is the string "0" or its id appears in
                    // Constant.unAvilableBrand; for brands with ids 3 and 7 where 7 is listed,
                    // only brand 3 is kept.
                    if (item.Name != "0" && Constant.unAvilableBrand.IndexOf(item.Id) == -1)
                        App.BrandList.Add(item);
                }

            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine("ApiException:" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Exception:" + ex.Message);
            }
        }

        public async Task GetLatest()
        {
            try
            {
                var source = new CancellationTokenSource();
                source.CancelAfter(TimeSpan.FromSeconds(15));
                CancellationToken cancellationToken = source.Token;
                var response = await apiService.GetLatestItems(cancellationToken);
                // If the call throws, LatestItem keeps its earlier value.
                App.LatestItem = response.result;

            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine("ApiException:" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Exception:" + ex.Message);

            }

        }

        async public Task<CategoryListServiceResponse> GetBrandCategories(int brandId)
        {
            // Stays null when the request fails or times out, so callers must check the returned
            // value before use.
            CategoryListServiceResponse response = null;

            try
            {
                var source = new CancellationTokenSource();
                source.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken cancellationToken = source.Token;
                response = await apiService.GetAllCategoryByBrandId(brandId, cancellationToken);

            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine("ApiException:" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Exception:" + ex.Message);

            }
            return response;

        }

        async public Task<CategoryListServiceResponse> GetChildCategories(int ParentId)
        {
            // Same null-on-failure contract as GetBrandCategories, keyed by the parent category id
            // instead of a brand id.
            CategoryListServiceResponse response = null;

            try
            {
                var source = new CancellationTokenSource();
                source.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken cancellationToken = source.Token;
                response = await apiService.GetAllCategoriesByParentId(ParentId, cancellationToken);

            }
            catch (ApiException ex)
            {
                System.Diagnostics.Debug.WriteLine("ApiException:" + ex.Message);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Exception:" + ex.Message);
            }
            return response;

        }



    }
}
