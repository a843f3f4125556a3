/*
 * Plain property bags for a shipping rate request and its reply, with lower-case names that match
 * the JSON keys they are serialized to and read from. RateBodyModel nests client account details,
 * origin and destination addresses, shipment details and transaction references;
 * RateCalculatorResponse carries the error flag, notifications, the total and a breakdown. No type
 * holds behavior.
 */
namespace draritra
{
    /// <summary>
    /// Root of the request body; each nested object becomes a JSON object under its property name.
    /// </summary>
    public class RateBodyModel
    {
        public Clientinfo clientInfo { get; set; }
        public NAddress destinationAddress { get; set; }
        public NAddress originAddress { get; set; }
        public string preferredCurrencyCode { get; set; }
        public Shipmentdetails shipmentDetails { get; set; }
        public Transaction transaction { get; set; }
    }

    /// <summary>
    /// Account and login details that go into every rate request.
    /// </summary>
    public class Clientinfo
    {
        public string userName { get; set; }
        public string password { get; set; }
        public string version { get; set; }
        public string accountPin { get; set; }
        public string accountNumber { get; set; }
        public string accountEntity { get; set; }
        public string accountCountryCode { get; set; }
        public int source { get; set; }
    }

    /// <summary>
    /// Used for both ends of a shipment; longitude and latitude are ints, so only whole numbers can
    /// be sent.
    /// </summary>
    public class NAddress
    {
        public string line1 { get; set; }
        public string line2 { get; set; }
        public string line3 { get; set; }
        public string city { get; set; }
        public string stateOrProvinceCode { get; set; }
        public string postCode { get; set; }
        public string countryCode { get; set; }
        public int longitude { get; set; }
        public int latitude { get; set; }
        public Buildingnumber buildingNumber { get; set; }
        public Buildingname buildingName { get; set; }
        public Floor floor { get; set; }
        public Apartment apartment { get; set; }
        public Pobox poBox { get; set; }
        public Description description { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance serializes as an empty object, and Newtonsoft.Json by default
    /// drops anything sent under this key when reading.
    /// </summary>
    public class Buildingnumber
    {
    }

    public class Buildingname
    {
    }

    public class Floor
    {
    }

    public class Apartment
    {
    }

    public class Pobox
    {
    }

    public class Description
    {
    }

    /// <summary>
    /// Most members are memberless types like those above; only the piece count, the plain strings
    /// and actualWeight carry data.
    /// </summary>
    public class Shipmentdetails
    {
        public Dimensions dimensions { get; set; }
        public Actualweight actualWeight { get; set; }
        public Chargeableweight chargeableWeight { get; set; }
        public Descriptionofgoods descriptionOfGoods { get; set; }
        public Goodsorigincountry goodsOriginCountry { get; set; }
        public int numberOfPieces { get; set; }
        public string productGroup { get; set; }
        public string productType { get; set; }
        public string paymentType { get; set; }
        public string paymentOptions { get; set; }
        public Customsvalueamount customsValueAmount { get; set; }
        public Cashondeliveryamount cashOnDeliveryAmount { get; set; }
        public Insuranceamount insuranceAmount { get; set; }
        public Cashadditionalamount cashAdditionalAmount { get; set; }
        public Cashadditionalamountdescription cashAdditionalAmountDescription { get; set; }
        public Collectamount collectAmount { get; set; }
        public string services { get; set; }
        public Items items { get; set; }
        public Deliveryinstructions deliveryInstructions { get; set; }
    }

    public class Dimensions
    {
    }

    /// <summary>
    /// The unit is free text and the value a whole number.
    /// </summary>
    public class Actualweight
    {
        public string unit { get; set; }
        public int value { get; set; }
    }

    public class Chargeableweight
    {
    }

    public class Descriptionofgoods
    {
    }

    public class Goodsorigincountry
    {
    }

    public class Customsvalueamount
    {
    }

    public class Cashondeliveryamount
    {
    }

    public class Insuranceamount
    {
    }

    public class Cashadditionalamount
    {
    }

    public class Cashadditionalamountdescription
    {
    }

    public class Collectamount
    {
    }

    public class Items
    {
    }

    public class Deliveryinstructions
    {
    }

    /// <summary>
    /// Up to five free-form reference strings; the response echoes the same type back.
    /// </summary>
    public class Transaction
    {
        public string reference1 { get; set; }
        public string reference2 { get; set; }
        public string reference3 { get; set; }
        public string reference4 { get; set; }
        public string reference5 { get; set; }
    }

    /// <summary>
    /// Check hasErrors before trusting totalAmount or rateDetails; the reasons come in
    /// notifications.
    /// </summary>
    public class RateCalculatorResponse
    {
        public Transaction transaction { get; set; }
        public Notifications notifications { get; set; }
        public bool hasErrors { get; set; }
        public Totalamount totalAmount { get; set; }
        public Ratedetails rateDetails { get; set; }
        public string xmlns { get; set; }
    }

    /// <summary>
    /// Holds a single notification, not a list, so a JSON array under this key would not map onto
    /// it.
    /// </summary>
    public class Notifications
    {
        public Notification notification { get; set; }
        public string i { get; set; }
    }

    public class Notification
    {
        public string code { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// The value is a string, so parsing it into a number is up to the caller.
    /// </summary>
    public class Totalamount
    {
        public string currencyCode { get; set; }
        public string value { get; set; }
        public string i { get; set; }
    }

    /// <summary>
    /// Every amount is a string, including the tax and the pre-tax total, so sums must be parsed
    /// first.
    /// </summary>
    public class Ratedetails
    {
        public string amount { get; set; }
        public string otherAmount1 { get; set; }
        public string otherAmount2 { get; set; }
        public string otherAmount3 { get; set; }
        public string otherAmount4 { get; set; }
        public string otherAmount5 { get; set; }
        public string totalAmountBeforeTax { get; set; }
        public string taxAmount { get; set; }
        public string i { get; set; }
    }
}
