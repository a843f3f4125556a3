/*
 * Two wrappers hold either one Country or a list of Country objects under Result.
 */
using System.Collections.Generic;

namespace draritra
{
    public class CountryServiceResponse
    {
        public Country Result { get; set; }
    }
    public class CountryListServiceResponse
    {
        public List<Country> Result { get; set; }
    }
}
