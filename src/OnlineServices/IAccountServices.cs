/*
 * Refit client for account endpoints: Refit generates the implementation, sending each call as the
 * HTTP request its attribute names and deserializing the JSON reply into the return type.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface IAccountServices {

        /// <summary>
        /// {clientID} is filled from the clientID argument; the token cancels the request.
        /// </summary>
        [Get("/api/Client/GetClient/{clientID}")]
        Task<ClientServiceResponse> GetAccount(int clientID, CancellationToken cancellationToken);

        [Post("/api/Account/ChangePassword")]
        Task<OdooClientModelResponse> ChangePassword(OdooChangePasswordModel passwordModel, CancellationToken cancellationToken);

        [Post("/api/Client/UpdateClient")]
        Task<OdooClientModelResponse> UpdateClient(OdooClientModel clientModel, CancellationToken cancellationToken);
    }
}
