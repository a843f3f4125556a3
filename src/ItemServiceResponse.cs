/*
 * One item with a Success flag and an Error list, named in Pascal case.
 */
using System.Collections.Generic;

namespace draritra
{
    public class ItemServiceResponse
    {
        public bool Success { get; set; }
        public List<Error> Errors { get; set; }
        public Item Result { get; set; }
    }
}
