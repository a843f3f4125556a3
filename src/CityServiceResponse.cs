/*
 * Holds a single City under Result, the one-city form of CityListServiceResponse.
 */
namespace draritra
{
    public class CityServiceResponse
    {
        public City Result { get; set; }
    }
}
