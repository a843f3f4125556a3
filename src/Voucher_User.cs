/*
 * A client's voucher in lower-camel-case form, wrapped under params. The reply puts submitted and
 * success flags, error strings and the model under result.
 */
using System;
using System.Collections.Generic;

namespace draritra
{
    public class ClientVoucherModel
    {
        public int? id { get; set; }
        public int clientID { get; set; }
        public int voucherID { get; set; }
        /// <summary>
        /// A plain DateTime here, while ClientVoucher.ValidTill is nullable.
        /// </summary>
        public DateTime validTill { get; set; }
        public bool isUsed { get; set; }
    }
    public class OdooClientVoucherModel
    {
        public ClientVoucherModel @params { get; set; }
    }
    public class ClientVoucherModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }
        public bool IsSubmittedSuccessfully { get; set; }
        public List<string> Errors { get; set; }
        public ClientVoucherModel Model { get; set; }
    }
    public class OdooClientVoucherModelResponseModelBase
    {
        public ClientVoucherModelResponseModelBase result { get; set; }
    }
}
