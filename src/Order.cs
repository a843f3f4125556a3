/*
 * Shapes of an order as read back. Order carries its OrderItem lines and a list of
 * OrderShippingData entries. Two reply wrappers each hold, under a property named result,
 * submitted and success flags and error strings. One of them adds an OrderModel and the other a
 * list of Order.
 */
using System;
using System.Collections.Generic;

namespace draritra
{
    public class Order
    {
        public string OrderNumber { get; set; }
        public int ClientID { get; set; }
        public string BankTransferFile { get; set; }
        public bool IsFreeShipping { get; set; }
        public string ShippingErrors { get; set; }
        public string AramexNumber { get; set; }
        public int? ClientVoucherID { get; set; }
        public int? PaymentMethod { get; set; }
        public int OrderStatus { get; set; }
        /// <summary>
        /// Both totals are nullable, so code that adds them must handle null.
        /// </summary>
        public double? TotalPaid { get; set; }
        public double? TotalDiscount { get; set; }
        public List<OrderItem> OrderItems { get; set; }
        /// <summary>
        /// A list, so one order can hold more than one shipping entry; like OrderItems, it is null
        /// until set.
        /// </summary>
        public List<OrderShippingData> OrderShippingData { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so if unset they keep DateTime's default rather than null.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public DateTime LastUpdatedDate { get; set; }
    }
    /// <summary>
    /// One line of an order as the server returns it, with its item.
    /// </summary>
    public class OrderItem
    {
        public int OrderID { get; set; }
        public int ItemID { get; set; }
        public double? ItemPrice { get; set; }
        public double Quantity { get; set; }
        public Item Item { get; set; }
        public int Id { get; set; }
    }
    /// <summary>
    /// Wraps under result a reply whose Model is the lower-camel-case OrderModel, not an Order.
    /// </summary>
    public class OdooOrderModelResponseModelBase
    {
        public OrderModelResponseModelBase result { get; set; }
    }
    public class OrderModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }
        public bool IsSubmittedSuccessfully { get; set; }
        public List<string> Errors { get; set; }
        public OrderModel Model { get; set; }
    }
    public class OdooOrderListServiceResponse
    {
        public OrderListModelResponseModelBase result { get; set; }
    }
    /// <summary>
    /// Same flags and errors as OrderModelResponseModelBase, but Model holds a list of Order.
    /// </summary>
    public class OrderListModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }
        public bool IsSubmittedSuccessfully { get; set; }
        public List<string> Errors { get; set; }
        public List<Order> Model { get; set; }
    }
}
