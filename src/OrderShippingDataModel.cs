/*
 * A shipping address in lower-camel-case form. Its reply wrapper carries submitted and success
 * flags, error strings and the model.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OrderShippingDataModel
    {
        /// <summary>
        /// A string here, while OrderShippingData.OrderID and OrderItemModel.orderID are ints.
        /// </summary>
        public string orderID { get; set; }
        public string address { get; set; }
        public string landMarks { get; set; }

        /// <summary>
        /// The coordinates are held as strings, not numbers.
        /// </summary>
        public string lat { get; set; }
        public string lon { get; set; }
        public string contactPhone { get; set; }
        public string secondContactPhone { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string zipCode { get; set; }
        public string countryPrefix { get; set; }
        public int? cityID { get; set; }
        public int? countryID { get; set; }
        /// <summary>
        /// Nullable flags, so leaving them unset is distinct from false.
        /// </summary>
        public bool? setDefaultAddress { get; set; }
        public bool? pickFromStore { get; set; }
        public int? id { get; set; }
    }
    public class OrderShippingDataModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }
        public bool IsSubmittedSuccessfully { get; set; }
        public List<string> Errors { get; set; }
        public OrderShippingDataModel Model { get; set; }
    }
}
