/*
 * A search request: OdooFilterDTO wraps one FilterDTO of category, brand and spec filters, search
 * text and paging.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OdooFilterDTO
    {
        /// <summary>
        /// The @ lets the C# keyword params serve as this property's name.
        /// </summary>
        public FilterDTO @params { get; set; }
    }
    public class FilterDTO
    {
        public List<int> categories { get; set; }
        public List<int> brands { get; set; }
        public List<SpecsValue> specs { get; set; }
        public string searchText { get; set; }
        public int categoryID { get; set; }
        public int page { get; set; }
        public int rowperpage { get; set; }
    }
    public class SpecsValue
    {
        public int key { get; set; }
        public string value { get; set; }
    }
}
