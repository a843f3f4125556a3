/*
 * Wraps three Refit REST clients, for favorites, orders and vouchers, in singletons reached
 * through DefaultManager, each bound when it is built to the base address from
 * Constant.ShopService. Every call makes its own CancellationTokenSource that cancels after 20
 * seconds and passes the token to the Refit method. Most methods return the server response and
 * turn any exception, including a timeout or a Refit ApiException for an unsuccessful status, into
 * a null result. GetWishListItemsAsync, GetCartItems and AddOrder instead write into shared App
 * and UserSettings fields, and AddOrder also pushes a popup when the order is refused or the call
 * fails.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Threading;
using Rg.Plugins.Popup.Services;
using draritra.OnlineServices;
using Refit;

namespace draritra
{
    public class FavoriteManager
    {
        /// <summary>
        /// Built once, when the type is first used; the private constructor keeps this the only
        /// instance, so every caller shares one Refit client.
        /// </summary>
        private static FavoriteManager defaultInstance = new FavoriteManager();
        private IFavoriteService apiService;

        FavoriteManager()
        {
            // CurrentService is read only here, so the client keeps this base address for its
            // whole life even if Constant.ShopService would later return something else.
            apiService = RestService.For<IFavoriteService>(CurrentService);
        }

        public static FavoriteManager DefaultManager
        {
            get { return defaultInstance; }
            private set { defaultInstance = value; }
        }

        public string CurrentService
        {
            get
            {
                return Constant.ShopService("https://store.example");
            }
        }

        /// <summary>
        /// Leaves App.myWishList non-null on every path: the server list when a result is present,
        /// an empty list when it is not, and an empty list after any exception, whose message only
        /// goes to the console.
        /// </summary>
        public async Task GetWishListItemsAsync()
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                // The using declaration disposes the source when the try block ends, which is
                // after the awaited call finishes, so the 20-second timer covers the whole
                // request; a timeout surfaces as a cancellation exception caught below.
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                ItemListServiceResponse clientServiceResponse = await apiService.GetItemsFavourite(UserSettings.ClientId, ct);
                // The ?. guards both a null response body and a null result, and both fall through
                // to the empty list.
                if (clientServiceResponse?.result != null)
                {
                    App.myWishList = clientServiceResponse.result;
                }
                else
                {
                    App.myWishList = new List<Item>();
                }
            }
            catch (Exception ex)
            {
                App.myWishList = new List<Item>();
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns the raw response, or null on a timeout, an ApiException or any other failure, so
        /// a caller cannot tell these apart from an empty body.
        /// </summary>
        public async Task<ClientFavoriteListServiceResponse> GetAllFavourite()
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                return await apiService.GetAllFavourite(UserSettings.ClientId, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// The client id comes from App.myAccount rather than UserSettings.ClientId; if
        /// App.myAccount is null, the resulting exception is caught and null is returned.
        /// </summary>
        public async Task<BooleanResponseModelBase> UnFavouriteItemAsync(int id)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                return await apiService.UnFavoriteItem(id, App.myAccount.id, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        public async Task<ClientFavoriteModelResponseModelBase> AddItemClientFavourite(ClientFavoriteModel clientFavorite)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                var serverValue = JsonConvert.SerializeObject(new OdooClientFavoriteModel { @params = clientFavorite });
                // The model travels wrapped as params and only the inner result comes back, so a
                // null response and a null result both give null.
                return (await apiService.AddItemToFavorite(new OdooClientFavoriteModel { @params = clientFavorite }, ct))?.result;
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;

        }
    }
    public class OrdersManager
    {
        /// <summary>
        /// Same single-instance pattern as FavoriteManager, with its own Refit client.
        /// </summary>
        private static OrdersManager defaultInstance = new OrdersManager();
        private IOrderService apiService;

        OrdersManager()
        {
            apiService = RestService.For<IOrderService>(CurrentService);
        }

        public static OrdersManager DefaultManager
        {
            get { return defaultInstance; }
            private set { defaultInstance = value; }
        }

        public string CurrentService
        {
            get
            {
                return Constant.ShopService("https://store.example");
            }
        }

        /// <summary>
        /// Changes cart state only when the server returns at least one order; a null or empty
        /// list, or any exception, leaves App and UserSettings as they were.
        /// </summary>
        public async Task GetCartItems()
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;

                OrderListServiceResponse ordersServiceResponse = await apiService.GetCartItems(UserSettings.ClientId, ct);

                // A null anywhere in the chain makes the lifted comparison false, so the indexing
                // below only runs on a non-empty list.
                if (ordersServiceResponse?.result?.Count > 0)
                {
                    // Only the first order is taken as the open cart; any further orders in the
                    // list are ignored.
                    App.Lastorder = ordersServiceResponse.result[0];
                    App.myCartList = ordersServiceResponse.result[0].OrderItems;
                    // A missing total reads as 0: with TotalPaid null and TotalDiscount 5,
                    // OrderPrice becomes 0 and OrderDiscount 5.
                    App.OrderPrice = (!ordersServiceResponse.result[0].TotalPaid.HasValue) ? 0 : ordersServiceResponse.result[0].TotalPaid.Value;
                    App.OrderDiscount = (!ordersServiceResponse.result[0].TotalDiscount.HasValue) ? 0 : ordersServiceResponse.result[0].TotalDiscount.Value;
                    UserSettings.CartCount = ordersServiceResponse.result[0].OrderItems.Count;
                }
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes the client id as an argument, unlike GetCartItems, which reads
        /// UserSettings.ClientId itself.
        /// </summary>
        public async Task<OrderListServiceResponse> GetClientOrder(int clientId)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;

                return await apiService.GetClientOrders(clientId, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        public async Task<OrderServiceResponse> GetOrderById(int orderId)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;

                return await apiService.GetOrderById(orderId, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        public async Task<OrderModelResponseModelBase> UpdateOrder(OrderModel order)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                var serverValue = JsonConvert.SerializeObject(new OdooOrderModel { @params = order });
                // Like AddItemClientFavourite: sends the order wrapped as params and returns the
                // inner result, or null.
                return (await apiService.UpdateOrder(new OdooOrderModel { @params = order }, ct))?.result;
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Success needs both a non-empty Model list and IsSubmittedSuccessfully true, and the
        /// first returned order then becomes the cart. Any other answer resets the cart and shows
        /// the server's errors in a popup. An ApiException is caught without touching App state or
        /// showing anything.
        /// </summary>
        public async Task AddOrder(OrderModel order)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));

                CancellationToken ct = cts.Token;
                var serverValue = JsonConvert.SerializeObject(new OdooOrderModel { @params = order });
                OdooOrderListServiceResponse orderModelRes = await apiService.AddOrder(new OdooOrderModel { @params = order }, ct);


                // Comparing with true makes a null result count as failure instead of throwing.
                if (orderModelRes?.result?.Model?.Count > 0 && orderModelRes?.result?.IsSubmittedSuccessfully == true)
                {
                    App.Lastorder = orderModelRes.result.Model[0];
                    App.myCartList = orderModelRes.result.Model[0].OrderItems;
                }
                else
                {
                    App.Lastorder = new Order();
                    App.myCartList = new List<OrderItem>();
                    // Example: Errors {"A", "", null, "B"} gives this header followed by a line A
                    // and a line B, because empty and null entries are skipped.
                    var errorString = "Sorry, An error occurred!" + Environment.NewLine + "عذرا، حدث خطأ!" + Environment.NewLine;
                    if (orderModelRes?.result?.Errors != null)
                    {
                        // Each non-empty error goes on its own line under the header.
                        foreach (var error in orderModelRes?.result?.Errors)
                        {
                            if (!string.IsNullOrEmpty(error))
                            {
                                errorString += error + Environment.NewLine;
                            }
                        }
                    }
                    var page = new SimpleDialogNoTitleInverse("DrariTra", errorString);
                    // Awaited, so the dialog has been pushed before AddOrder completes.
                    await PopupNavigation.Instance.PushAsync(page, true);
                }
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
                // A failed or timed-out request leaves no cart, as a refused one does.
                App.Lastorder = new Order();
                App.myCartList = new List<OrderItem>();
                await PopupNavigation.Instance.PushAsync(new SimpleDialogNoTitleInverse("DrariTra", "Sorry, We couldn't add this product to cart right now!" + Environment.NewLine + "عذرا ، لم نتمكن من إضافة هذا المنتج إلى عربة التسوق الآن!"), true);
            }
        }

        /// <summary>
        /// Takes only the order item id and returns the server's BooleanResponseModelBase
        /// unwrapped, or null on any failure.
        /// </summary>
        public async Task<BooleanResponseModelBase> DeleteOrderItemAsync(int id)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                return await apiService.DeleteOrderItem(id, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }
    }

    public class VoucherManager
    {
        /// <summary>
        /// Same single-instance pattern as the other managers.
        /// </summary>
        private static VoucherManager defaultInstance = new VoucherManager();
        private IVoucherService apiService;

        VoucherManager()
        {
            apiService = RestService.For<IVoucherService>(CurrentService);
        }

        public static VoucherManager DefaultManager
        {
            get { return defaultInstance; }
            private set { defaultInstance = value; }
        }

        public string CurrentService
        {
            get
            {
                return Constant.ShopService("https://store.example");
            }
        }

        /// <summary>
        /// Sends no client id, only the timeout token.
        /// </summary>
        public async Task<VoucherListServiceResponse> GetValidVouchers()
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                return await apiService.GetValidVouchers(ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        public async Task<ClientVoucherListServiceResponse> GetClientVoucher()
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                // The client id comes from App.myAccount; if that is null, the exception is caught
                // and null is returned.
                return await apiService.GetClientVouchers(App.myAccount.id, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// The caller builds the params wrapper; it is sent as given, and the whole response comes
        /// back rather than an inner result.
        /// </summary>
        public async Task<OdooClientVoucherModelResponseModelBase> RedeemVoucher(OdooClientVoucherModel odooClientVoucher)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                var serverValue = JsonConvert.SerializeObject(odooClientVoucher);
                return await apiService.RedeemVoucher(odooClientVoucher, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;

        }
        public async Task<ClientVoucherServiceResponse> AddPromoCode(string PromoCode)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                // Sends the code with App.myAccount.id; a null return covers timeouts, HTTP errors
                // and an empty body alike.
                return await apiService.ValidatePromoCode(App.myAccount.id, PromoCode, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;

        }
        public async Task<ClientVoucherModelResponseModelBase> RemoveOrderVoucherAsync(int clientVoucherId)
        {
            try
            {
                using CancellationTokenSource cts = new CancellationTokenSource();
                cts.CancelAfter(TimeSpan.FromSeconds(20));
                CancellationToken ct = cts.Token;
                // Keyed by the client voucher id, not the voucher or order id.
                return await apiService.RemoveVoucher(clientVoucherId, ct);
            }
            catch (ApiException)
            {
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
