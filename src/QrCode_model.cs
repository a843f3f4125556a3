/*
 * A QR code string tied to a client id, wrapped under params. The reply puts submitted and success
 * flags, error strings and the model under result.
 */
using System.Collections.Generic;

namespace draritra
{
    public class QrCodeModel
    {
        public string QRCode { get; set; }
        public int clientID { get; set; }
    }
    public class OdooQrCodeModel
    {
        public QrCodeModel @params { get; set; }
    }
    public class QrResponseModelBase
    {
        public bool IsSubmitted { get; set; }
        public bool IsSubmittedSuccessfully { get; set; }
        public List<string> Errors { get; set; }
        /// <summary>
        /// Lower-case model, unlike Model in the other reply types.
        /// </summary>
        public QrCodeModel model { get; set; }
    }
    public class OdooQrResponseModelBase
    {
        public QrResponseModelBase result { get; set; }
    }
}
