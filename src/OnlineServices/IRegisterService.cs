/*
 * Refit client for sign-up and login: a new client is registered, then activated, logs in with
 * credentials or a social id, and recovers a password by requesting a code then resetting.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IRegisterService {

        [Post("/api/Account/ClientLogin")]
        Task<OdooClientModelResponse> ClientLogin(OdooClientLogin loginDTO, CancellationToken cancellationToken);

        [Post("/api/Client/AddClient")]
        Task<OdooClientModelResponse> RegisterNewClient(OdooClientModel clientDTO, CancellationToken cancellationToken);

        /// <summary>
        /// Activation posts the full client model, not just an id.
        /// </summary>
        [Post("/api/Account/ActivateClient")]
        Task<OdooClientModelResponse> ActiviateNewClient(OdooClientModel clientDTO, CancellationToken cancellationToken);

        /// <summary>
        /// The phone number is placed in the path, so it becomes part of the route.
        /// </summary>
        [Get("/api/Account/SendForgetPasswordCode/{phone}")]
        Task<BooleanResponseModelBase> SendForgetPasswordCode(string phone, CancellationToken cancellationToken);

        [Post("/api/Account/ResetPassword")]
        Task<OdooBooleanResponseModelBase> ResetPassword(OdooClientModel clientDTO, CancellationToken cancellationToken);

        /// <summary>
        /// The {FacebookId} placeholder is filled from the FacebookId argument, whatever social id
        /// it holds.
        /// </summary>
        [Get("/api/Account/ClientSocialLogin/{FacebookId}")]
        Task<ClientModelResponseModelBase> GetClientBySocialId(string FacebookId, CancellationToken cancellationToken);
    }
}
