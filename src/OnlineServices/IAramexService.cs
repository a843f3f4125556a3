/*
 * Refit client that posts a rate body and returns the calculated shipping rate; every request
 * carries the json-patch+json content type.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json-patch+json")]
    public interface IAramexService {
        [Post("/api/AramixApi/GetRateResponse")]
        Task<RateCalculatorResponse> CalculateRate(RateBodyModel bodyModel, CancellationToken cancellationToken);
    }
}
