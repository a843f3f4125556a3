/*
 * A reply with submitted and success flags, error strings and one OrderItemModel.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OrderItemModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }
        public bool IsSubmittedSuccessfully { get; set; }
        public List<string> Errors { get; set; }
        public OrderItemModel Model { get; set; }
    }
}
