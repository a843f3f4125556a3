/*
 * Refit client that posts a QR code model to the invoice endpoint and returns the validation
 * reply.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IQrCodeService {
        [Post("/api/Invoice/QRCode")]
        Task<OdooQrResponseModelBase> ValidateQrCode(OdooQrCodeModel qrCodeModel, CancellationToken cancellationToken);
    }
}
