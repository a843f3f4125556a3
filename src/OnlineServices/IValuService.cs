/*
 * Refit client that posts a request to create a Valu pay page, sent as json-patch+json.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json-patch+json")]
    public interface IValuService {
        [Post("/api/ValuApi/Create_Pay_Page")]
        Task<ValuResponse> CreateValuPayPage(ValuRequest request, CancellationToken cancellationToken);
    }
}
