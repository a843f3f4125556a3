/*
 * Sends client account requests (login, social-id lookup, registration, activation, password
 * resets) through one Refit client for IRegisterService, held by the single shared instance. Each
 * call arms a 20-second cancellation token and wraps model payloads under a params field. It
 * returns the response or its inner result, or null when anything throws. A login result that
 * carries a model passes to SignIn, which accepts only corporate clients and stores the account in
 * App.myAccount and UserSettings.
 */
using AutoMapper;
using draritra.OnlineServices;
using Newtonsoft.Json;
using Refit;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draritra
{
    public class ClientManager
    {
        /// <summary>
        /// Created on first use of the class, so every caller of DefaultManager shares this
        /// instance and its one apiService.
        /// </summary>
        private static ClientManager defaultInstance = new ClientManager();
       
        public static ClientManager DefaultManager
        {
            get { return defaultInstance; }
            private set
            {
                defaultInstance = value;
            }
        }

        public string CurrentService => Constant.ShopService("https://draritra.odoo.com");

        private IRegisterService apiService;
        private ClientManager()
        {
            // Refit generates the HTTP implementation of IRegisterService here, against the
            // address read from CurrentService at that moment.
            apiService = RestService.For<IRegisterService>(CurrentService);
        }

        /// <summary>
        /// Three outcomes follow. A result with a Model goes through SignIn, whose return, null for
        /// a refused account, is passed on. A result with no model but with Errors is returned as
        /// is. Anything else, including a null response, shows a generic popup and returns null.
        /// </summary>
        public async Task<ClientModelResponseModelBase> ClientLoginAsync(
            ClientLoginModel clientLoginModel)
        {
            try
            {
                using var cts = new CancellationTokenSource();
                // Once 20 seconds pass, the token cancels the request, and the resulting exception
                // ends in the null return below.
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var token = cts.Token;
                var loginModel = new OdooClientLogin()
                {
                    @params = clientLoginModel
                };
                var modelToJson = JsonConvert.SerializeObject(loginModel);
                var apiResponseModel = await apiService.ClientLogin(loginModel, token);
                if (apiResponseModel != null)
                {
                    if (apiResponseModel?.result?.Model != null)
                    {
                        return await SignIn(apiResponseModel.result);
                    }
                }
                if (apiResponseModel?.result?.Errors.Count > 0)
                {
                    return apiResponseModel?.result;
                }
                var popup = new SimpleDialogNoTitleInverse("DrariTra", "Sorry we couldn't login now!");
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (ApiException ex)
            {
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Keeps a client the server logged in (by phone or social id) as the app's account;
        /// individual accounts are refused.
        /// </summary>
        public async Task<ClientModelResponseModelBase> SignIn(ClientModelResponseModelBase result)
        {
            // An isCorporate of null counts as false: both show the refusal popup, wipe every
            // stored setting and return null before App.myAccount is touched.
            if (!(result.Model.isCorporate.HasValue && result.Model.isCorporate.Value))
            {
                var popup = new SimpleDialogNoTitleInverse("DrariTra", draritra.Resx.AppResources.StringCannotUseIndividualAccount);
                await PopupNavigation.Instance.PushAsync(popup);
                UserSettings.ClearAllData();
                return null;
            }
                

            // The account is replaced before mapping, so if mapping throws, the catch leaves an
            // empty Client and the settings below are still written from it.
            App.myAccount = new Client();
            try
            {
                // Reset clears AutoMapper's static configuration so that Initialize can register
                // the ClientModel-to-Client map again on each sign-in.
                Mapper.Reset();
                Mapper.Initialize(cfg => cfg.CreateMap<ClientModel, Client>());
                Mapper.Map(result.Model, App.myAccount);
            }
            catch
            {
            }
            
            UserSettings.IsLoggedUser = true;
            // Null name parts become empty strings: firstName "Sara" with no lastName stores "Sara
            // ", and an unmapped account stores a single space.
            UserSettings.UserName = (App.myAccount.firstName == null ? string.Empty : App.myAccount.firstName) + " " + (App.myAccount.lastName == null ? string.Empty : App.myAccount.lastName);
            UserSettings.Email = App.myAccount.email;
            // Taken from result.Model, not App.myAccount, so the id is stored even when mapping
            // failed.
            UserSettings.ClientId = result.Model.id;
            // The fallback matches the default that UserSettings.ClientImage returns when nothing
            // is stored.
            UserSettings.ClientImage = string.IsNullOrEmpty(result.Model.imageName) ? "userImage.png" : result.Model.imageName;
            UserSettings.SerializedClient = JsonConvert.SerializeObject(result.Model);
            return result;
        }
        /// <summary>
        /// Sends the social id unwrapped and returns the whole response, not its result.
        /// </summary>
        public async Task<ClientModelResponseModelBase> GetClientBySocialIdAsync(string socialId)
        {
            try
            {
                using var cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var token = cts.Token;
                return await apiService.GetClientBySocialId(socialId, token);
            }
            catch (ApiException ex)
            {
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        public async Task<ClientModelResponseModelBase> RegisterClientAsync(ClientModel clientModel)
        {
            try
            {
                using var cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var token = cts.Token;
                // Composes the full name on the caller's own object before sending: "Sara" and
                // "Li" give "Sara Li".
                clientModel.name = clientModel.firstName + " " + clientModel.lastName;
                var regitrationModel = new OdooClientModel()
                {
                    @params = clientModel
                };
                var modelToJson = JsonConvert.SerializeObject(regitrationModel);
                var apiResponseModel = await apiService.RegisterNewClient(regitrationModel, token);
                return apiResponseModel?.result;
            }
            catch (ApiException ex)
            {
            }
            catch (Exception ex)
            {
            }
            return null;
        }        
        /// <summary>
        /// Same envelope and return as RegisterClientAsync, but the name field is sent as the
        /// caller set it.
        /// </summary>
        public async Task<ClientModelResponseModelBase> ActiviateClientAsync(ClientModel clientModel)
        {
            try
            {
                using var cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var token = cts.Token;
                var regitrationModel = new OdooClientModel()
                {
                    @params = clientModel
                };
                var modelToJson = JsonConvert.SerializeObject(regitrationModel);
                var apiResponseModel = await apiService.ActiviateNewClient(regitrationModel, token);
                return apiResponseModel?.result;
            }
            catch (ApiException ex)
            {
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Sends the mobile number unwrapped and returns the whole boolean response.
        /// </summary>
        public async Task<BooleanResponseModelBase> ForgetPasswordAsync(string mobile)
        {
            try
            {
                using var cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var token = cts.Token;
                return await apiService.SendForgetPasswordCode(mobile, token);
            }
            catch (ApiException ex)
            {
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Unlike ForgetPasswordAsync, this wraps the model under params and returns only the inner
        /// result.
        /// </summary>
        public async Task<BooleanResponseModelBase> ResetPasswordAsync(ClientModel clientModel)
        {
            try
            {
                using var cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var token = cts.Token;
                var resetModel = new OdooClientModel()
                {
                    @params = clientModel
                };
                var modelToJson = JsonConvert.SerializeObject(resetModel);
                var apiResponseModel = await apiService.ResetPassword(resetModel, token);
                return apiResponseModel?.result;
            }
            catch (ApiException ex)
            {
            }
            catch (Exception ex)
            {
            }
            return null;
        }
    }
}
