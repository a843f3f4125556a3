/*
 * Sends contact-us messages through a Refit client for ICommonService, built once for the single
 * shared instance that DefaultManager exposes.
 */
using draritra.OnlineServices;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Refit;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace draritra
{
    public class CommonManager
    {
        /// <summary>
        /// Built on first use of the class; its private constructor is the only place apiService is
        /// assigned.
        /// </summary>
        private static CommonManager defaultInstance = new CommonManager();
        public static CommonManager DefaultManager
        {
            get { return defaultInstance; }
            private set
            {
                defaultInstance = value;
            }
        }
        public string CurrentService => Constant.ShopService("https://draritra.odoo.com");
        private ICommonService apiService;
        private CommonManager()
        {
            apiService = RestService.For<ICommonService>(CurrentService);
        }
        /// <summary>
        /// Wraps the message under params and cancels after 20 seconds. It returns the whole
        /// response rather than an inner result; any exception, including the timeout's
        /// cancellation, yields null.
        /// </summary>
        public async Task<ContactUsModelResponseModelBase> SendContactUsMsgAsync(ContactUsModel contactUsModel)
        {
            try
            {
                var cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                var token = cts.Token;
                var contactUsMsg = new OdooContactUsModel()
                {
                    @params = contactUsModel
                };
                return await apiService.SendContactUsMsg(contactUsMsg, token);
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
