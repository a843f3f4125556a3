/*
 * A shipping entry as read back, with Pascal-case names, a City object beside CityID, and a list
 * wrapper under Result.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OrderShippingData
    {
        /// <summary>
        /// An int here but a string in OrderShippingDataModel, so copying between the two needs a
        /// conversion.
        /// </summary>
        public int OrderID { get; set; }
        public string Address { get; set; }
        public string LandMarks { get; set; }

        public string Lat { get; set; }
        public string Lon { get; set; }
        public string ContactPhone { get; set; }
        public string SecondContactPhone { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ZipCode { get; set; }
        public string CountryPrefix { get; set; }
        public int? CityID { get; set; }
        public int? CountryID { get; set; }
        public City City { get; set; }
        public bool? PickFromStore { get; set; }
        public bool? SetDefaultAddress { get; set; }
        /// <summary>
        /// Not nullable, unlike id in OrderShippingDataModel.
        /// </summary>
        public int Id { get; set; }
    }
    public class OrderShippingDataListServiceResponse
    {
        public List<OrderShippingData> Result { get; set; }
    }
}
