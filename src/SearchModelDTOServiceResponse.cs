/*
 * Wraps a SearchModelDTO under result, with a Success flag and an Error list.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OdooSearchModelDTOServiceResponse
    {
        public SearchModelDTOServiceResponse result { get; set; }
    }
    public class SearchModelDTOServiceResponse
    {
        public bool Success { get; set; }
        public List<Error> Errors { get; set; }
        public SearchModelDTO Result { get; set; }
        /// <summary>
        /// The paging totals sit beside Result, not inside SearchModelDTO.
        /// </summary>
        public int TotalPages { get; set; }
        public int TotalItems { get; set; }
    }
}
