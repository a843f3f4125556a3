/*
 * Refit client that reads a client's default shipping address and posts new shipping data.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IShippingData {
        /// <summary>
        /// The default address comes back in a list response, so callers pick from the list.
        /// </summary>
        [Get("/api/OrderShippingData/getDefaultAddressbyClientId/{ClientId}")]
        Task<OrderShippingDataListServiceResponse> GetDefaultShippingData(int ClientId, CancellationToken cancellationToken);

        [Post("/api/OrderShippingData/AddOrderShippingData")]
        Task<OrderShippingDataModelResponseModelBase> AddShippingData(OrderShippingDataModel shippingDataModel, CancellationToken cancellationToken);
    }
}
