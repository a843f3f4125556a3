/*
 * Refit client for a client's favourites: one call adds a favourite, two calls read them back, and
 * one call removes an item for a given client.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IFavoriteService {
        [Post("/api/ClientFavorite/AddClientFavorite")]
        Task<OdooClientFavoriteModelResponseModelBase> AddItemToFavorite(OdooClientFavoriteModel clientFavoriteModel, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the favourite items themselves, while GetAllFavourite returns the favourite
        /// records.
        /// </summary>
        [Get("/api/ClientFavorite/GetItemsFavoritesByClientId/{id}")]
        Task<ItemListServiceResponse> GetItemsFavourite(int id, CancellationToken cancellationToken);

        [Get("/api/ClientFavorite/GetAllItemFavoritesByClientId/{id}")]
        Task<ClientFavoriteListServiceResponse> GetAllFavourite(int id, CancellationToken cancellationToken);

        /// <summary>
        /// itemId= and clientId= sit inside the path, not a query string; Refit fills both from the
        /// same-named arguments.
        /// </summary>
        [Get("/api/ClientFavorite/UnFavourite/itemId={itemId}&clientId={clientId}")]
        Task<BooleanResponseModelBase> UnFavoriteItem(int itemId, int clientId, CancellationToken cancellationToken);
    }
}
