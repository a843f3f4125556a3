/*
 * Refit client for location lookups: countries are listed first, then a country's cities by its
 * id, or a single city by its own id.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface ICountriesService {

        [Get("/api/Country/GetAll")]
        Task<CountryListServiceResponse> GetAllCountries(CancellationToken cancellationToken);

        /// <summary>
        /// Cities come from the LookUps route while GetCity uses the City route, so the two Id
        /// values refer to different things.
        /// </summary>
        [Get("/api/LookUps/GetCities/{Id}")]
        Task<CityListServiceResponse> GetCountryCities(int Id, CancellationToken cancellationToken);

        [Get("/api/City/GetCity/{Id}")]
        Task<CityServiceResponse> GetCity(int Id, CancellationToken cancellationToken);
    }
}
