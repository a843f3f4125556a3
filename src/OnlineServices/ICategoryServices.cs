/*
 * Refit client for catalogue browsing: it reads parent categories and brands, then narrows
 * categories by brand or by parent, each as one GET whose reply is a list response.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface ICategoryServices {
        [Get("/api/Category/GetAllParents")]
        Task<CategoryListServiceResponse> GetAllParents(CancellationToken cancellationToken);

        [Get("/api/CompanyBrand/GetAll")]
        Task<CompanyBrandListServiceResponse> GetAllBrands(CancellationToken cancellationToken);

        /// <summary>
        /// The category id 541 is fixed in the route, so this is GetItemByCategory with no
        /// caller-supplied id.
        /// </summary>
        [Get("/api/Item/GetItemByCategory/541")]
        Task<ItemListServiceResponse> GetLatestItems(CancellationToken cancellationToken);

        /// <summary>
        /// Refit matches {BrandId} to the parameter of the same name, so renaming either breaks the
        /// binding.
        /// </summary>
        [Get("/api/Category/GetAllCategoryByBrandId/{BrandId}")]
        Task<CategoryListServiceResponse> GetAllCategoryByBrandId(int BrandId, CancellationToken cancellationToken);


        [Get("/api/Category/GetAllCategoriesByParentId/{ParentCategoryID}")]
        Task<CategoryListServiceResponse> GetAllCategoriesByParentId(int ParentCategoryID, CancellationToken cancellationToken);
    }
}
