/*
 * Refit client for a client's orders: it lists them, reads one, fetches the cart, adds, updates
 * and weighs orders, and removes single order items.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IOrderService {

        [Get("/api/Order/GetClientOrder/{ClientId}")]
        Task<OrderListServiceResponse> GetClientOrders(int ClientId, CancellationToken cancellationToken);

        [Get("/api/Order/GetOrder/{Id}")]
        Task<OrderServiceResponse> GetOrderById(int Id, CancellationToken cancellationToken);

        /// <summary>
        /// The cart is read from the client's last order, returned in a list response.
        /// </summary>
        [Get("/api/Order/GetClientLastOrder/{ClientId}")]
        Task<OrderListServiceResponse> GetCartItems(int ClientId, CancellationToken cancellationToken);

        [Post("/api/Order/UpdateOrder")]
        Task<OdooOrderModelResponseModelBase> UpdateOrder(OdooOrderModel order, CancellationToken cancellationToken);

        /// <summary>
        /// AddOrder replies with a list response while UpdateOrder replies with a single-model
        /// response, so callers unwrap them differently.
        /// </summary>
        [Post("/api/Order/AddOrder")]
        Task<OdooOrderListServiceResponse> AddOrder(OdooOrderModel order, CancellationToken cancellationToken);

        /// <summary>
        /// The reply is deserialized straight into OrderWeight rather than a wrapped response.
        /// </summary>
        [Get("/api/Order/GetOrderWegiht/{OrderId}")]
        Task<OrderWeight> GetOrderWeghit(int OrderId, CancellationToken cancellationToken);

        /// <summary>
        /// Deletion is done through a GET with the order item id in the path.
        /// </summary>
        [Get("/api/OrderItem/DeleteOrderItem/{id}")]
        Task<BooleanResponseModelBase> DeleteOrderItem(int id, CancellationToken cancellationToken);
    }
}
