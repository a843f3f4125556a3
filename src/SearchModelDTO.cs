/*
 * Search results: items alongside lists of categories, company brands and spec filters. Each
 * SpecsFilterDTO gives a spec's names and units and its values in two lists.
 */
using System.Collections.Generic;

namespace draritra
{
    public class SearchModelDTO
    {
        public List<Item> Items { get; set; }
        public List<Category> Categories { get; set; }
        public List<CompanyBrand> CompanyBrands { get; set; }
        public List<SpecsFilterDTO> Specs { get; set; }
    }
    public class SpecsFilterDTO {
        public string specname { get; set; }
        public string specnameAr { get; set; }
        public string measuringUnit { get; set; }
        public string measuringUnitAR { get; set; }
        public int id { get; set; }
        /// <summary>
        /// Two separate lists; nothing here ties an entry in one to the entry at the same index in
        /// the other.
        /// </summary>
        public List<string> ValuesAr { get; set; }
        public List<string> ValuesEn { get; set; }
    }
}
