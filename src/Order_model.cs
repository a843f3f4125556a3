/*
 * An order in lower-camel-case form, wrapped under params by OdooOrderModel. Its lines are
 * OrderItemModel objects and its shipping entries are OrderShippingDataModel objects.
 * OrderListServiceResponse holds a list of Order with a success flag and error strings.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OdooOrderModel
    {
        public OrderModel @params { get; set; }
    }
    public class OrderModel
    {
        public string orderNumber { get; set; }
        public int clientID { get; set; }
        public int? clientVoucherID { get; set; }
        public int? paymentMethod { get; set; }
        public string bankTransferFile { get; set; }
        public int orderStatus { get; set; }
        public List<OrderItemModel> orderItems { get; set; }
        public List<OrderShippingDataModel> orderShippingData { get; set; }
        public string aramexNumber { get; set; }
        /// <summary>
        /// shippingFees exists here but not on Order, and isFreeShipping is a separate flag beside
        /// it.
        /// </summary>
        public double shippingFees { get; set; }
        public bool isFreeShipping { get; set; }
        public string shippingErrors { get; set; }
        /// <summary>
        /// Nullable here and in OrderItemModel, so an order or line can be built without an id.
        /// </summary>
        public int? id { get; set; }
        /// <summary>
        /// These four names appear on OrderModel and OrderItemModel but have no counterpart on
        /// Order or OrderItem.
        /// </summary>
        public string name { get; set; }
        public string description { get; set; }
        public string nameAr { get; set; }
        public string descriptionAr { get; set; }

    }
    public class OrderItemModel
    {
        public int orderID { get; set; }
        public int itemID { get; set; }
        public double? itemPrice { get; set; }
        public double quantity { get; set; }
        public int? id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string nameAr { get; set; }
        public string descriptionAr { get; set; }
    }
    public class OrderListServiceResponse
    {
        public bool success { get; set; }
        public List<string> errors { get; set; }
        public List<Order> result { get; set; }
    }
}
