/*
 * Refit client for vouchers: it lists a client's vouchers and the currently valid ones, redeems
 * one by posting, and applies or removes a promo code on the order side.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IVoucherService {

        [Get("/api/ClientVoucher/GetAllClientVouchersByClientId/{ClientId}")]
        Task<ClientVoucherListServiceResponse> GetClientVouchers(int ClientId, CancellationToken cancellationToken);

        /// <summary>
        /// clientId= and promoCode= are embedded in the path, not a query string, and Refit fills
        /// each from its same-named argument.
        /// </summary>
        [Get("/api/Order/ValidatePromoCode/clientId={clientId}&promoCode={promoCode}")]
        Task<ClientVoucherServiceResponse> ValidatePromoCode(int clientId, string promoCode, CancellationToken cancellationToken);

        /// <summary>
        /// Removal takes the client voucher id, not the voucher id, and is sent as a GET.
        /// </summary>
        [Get("/api/Order/RemovePromoCode/{clientVoucherId}")]
        Task<ClientVoucherModelResponseModelBase> RemoveVoucher(int clientVoucherId, CancellationToken cancellationToken);

        [Get("/api/Voucher/GetValidVouchers")]
        Task<VoucherListServiceResponse> GetValidVouchers(CancellationToken cancellationToken);

        /// <summary>
        /// Redeeming posts the client voucher model as the JSON body.
        /// </summary>
        [Post("/api/ClientVoucher/AddClientVoucher")]
        Task<OdooClientVoucherModelResponseModelBase> RedeemVoucher(OdooClientVoucherModel odooClientVoucher, CancellationToken cancellationToken);
    }
}
