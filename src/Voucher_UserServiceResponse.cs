using System;
using System.Collections.Generic;

namespace draritra
{
    /// <summary>
    /// Voucher grant as read; ValidTill is nullable here, unlike in ClientVoucherModel.
    /// </summary>
    public class ClientVoucher
    {
        public int ClientID { get; set; }
        public int VoucherID { get; set; }
        public bool IsUsed { get; set; }
        public DateTime? ValidTill { get; set; }
        public Voucher Voucher { get; set; }
        public int Id { get; set; }
    }
    /// <summary>
    /// Carries errors and a result but no success flag.
    /// </summary>
    public class ClientVoucherServiceResponse
    {
        public List<string> Errors { get; set; }
        public ClientVoucher Result { get; set; }
    }
}
