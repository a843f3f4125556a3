/*
 * Refit client that posts a contact-us message as the JSON body and reads the list of company
 * categories.
 */
using System;
using System.Threading.Tasks;
using Refit;
using System.Threading;

namespace draritra.OnlineServices {
    [Headers("Content-Type: application/json")]
    public interface ICommonService {
        [Post("/api/Common/SendContactUsMessage")]
        Task<ContactUsModelResponseModelBase> SendContactUsMsg(OdooContactUsModel contactUsModel, CancellationToken cancellationToken);

        [Get("/api/CompanyCategory/GetAll")]
        Task<CompanyCategoryListServiceResponse> GetCompaniesCategory(CancellationToken cancellationToken);
    }
}
