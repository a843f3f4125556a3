/*
 * A success flag, an Error list and an item list, named in lower case.
 */
using System.Collections.Generic;

namespace draritra
{
    public class ItemListServiceResponse
    {
        public bool success { get; set; }
        public List<Error> errors { get; set; }
        public List<Item> result { get; set; }
    }
}
