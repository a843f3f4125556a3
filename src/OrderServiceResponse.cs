/*
 * An order reply with a success flag, an Error list and an Order; OrderWeight holds one weight
 * figure.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OrderServiceResponse
    {
        public bool success { get; set; }
        public List<Error> errors { get; set; }
        public Order result { get; set; }
    }
    public class OrderWeight {
        public double weight { get; set; }
    }
}
