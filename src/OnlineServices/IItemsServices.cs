/*
 * Refit client for item pages and search: it fetches details, related accessories and rates by
 * item id, offers category autocomplete, posts filter searches, lists a category's items, and
 * posts price-match links and new ratings as JSON bodies.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IItemsServices {

        [Get("/api/Item/GetItemDetails/{Id}")]
        Task<ItemServiceResponse> GetItemDetails(int Id, CancellationToken cancellationToken);

        [Get("/api/ItemsAccessory/GetItemsRelatedAccessories/{itemID}")]
        Task<ItemsAccessoryListServiceResponse> GetRelatedAccessories(int itemID, CancellationToken cancellationToken);

        [Get("/api/ItemRate/GetAllRatesPerItem/{itemID}")]
        Task<ItemRateListServiceResponse> GetItemRates(int itemID, CancellationToken cancellationToken);

        /// <summary>
        /// searchText becomes a path segment, so the typed text is part of the route itself.
        /// </summary>
        [Get("/api/Category/SearchCategory/{searchText}")]
        Task<CategoryDTOListServiceResponse> GetAutoCompleteList(string searchText, CancellationToken cancellationToken);

        /// <summary>
        /// The whole filter object is posted as the JSON body, not as route values.
        /// </summary>
        [Post("/api/Item/FilterSearchResult")]
        Task<OdooSearchModelDTOServiceResponse> FilterSearchResult(OdooFilterDTO filterDTO, CancellationToken cancellationToken);

        /// <summary>
        /// Same route as GetLatestItems, but the category id comes from the caller.
        /// </summary>
        [Get("/api/Item/GetItemByCategory/{id}")]
        Task<ItemListServiceResponse> GetCategoryItems(int id, CancellationToken cancellationToken);

        [Post("/api/Common/SendPriceMatchingLink")]
        Task<OdooStringResponseModelBase> SendPriceMatch(OdooPriceMatchModel priceMatchModel, CancellationToken cancellationToken);

        [Post("/api/ItemRate/AddItemRate")]
        Task<OdooItemRateModelResponseModelBase> EvaluteProduct(OdooItemRateModel rateModel, CancellationToken cancellationToken);
    }
}
