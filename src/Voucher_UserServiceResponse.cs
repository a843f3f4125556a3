/*
 * Client vouchers as read back. ClientVoucher links a client to a Voucher with a used flag and a
 * nullable ValidTill. Three wrappers each pair error strings with a result: a list of client
 * vouchers, a list of vouchers, or one client voucher.
 */
using System;
using System.Collections.Generic;

namespace draritra
{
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
    /// A voucher of the shop, bought with points.
    /// </summary>
    public class Voucher
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public double Points { get; set; }
        public double Amount { get; set; }
        public VoucherType VoucherType { get; set; }
        /// <summary>
        /// An int count; nothing here computes ValidTill from it.
        /// </summary>
        public int ValidDurationByMonth { get; set; }
        /// <summary>
        /// Nullable, so an unset value is distinct from false.
        /// </summary>
        public bool? ByAnotherSupplier { get; set; }
        public int Id { get; set; }
    }
    public class ClientVoucherListServiceResponse
    {
        public List<string> Errors { get; set; }
        public List<ClientVoucher> Result { get; set; }
    }
    public class VoucherListServiceResponse
    {
        public List<string> Errors { get; set; }
        public List<Voucher> Result { get; set; }
    }
    public class ClientVoucherServiceResponse
    {
        public List<string> Errors { get; set; }
        public ClientVoucher Result { get; set; }
    }
}
