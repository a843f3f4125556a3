/*
 * A url and comment pair, which OdooPriceMatchModel wraps under params.
 */
namespace draritra
{
    public class PriceMatchModel
    {
        public string url { get; set; }
        public string comment { get; set; }
    }
    public class OdooPriceMatchModel
    {
        public PriceMatchModel @params { get; set; }
    }
}
