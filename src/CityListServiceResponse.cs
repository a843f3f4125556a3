/*
 * Holds a list of cities under one Result property.
 */
using System.Collections.Generic;

namespace draritra
{
    public class CityListServiceResponse
    {
        public List<City> Result { get; set; }
    }
}
