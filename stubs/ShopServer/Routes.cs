// Stand-in for the shop's back end: every route the app's Refit interfaces (src/OnlineServices/I*.cs)
// name, with the same verb and path and the envelopes the app reads, plus the Valu and card payment
// pages (billing stand-in: they answer unpaid unless a test sets ShopServerHost.PaymentsAnswerPaid).
using System.Globalization;
using System.Text.Json;
using ShopServer.Requests;

namespace ShopServer
{
    public static class Routes
    {
        static readonly List<object> NoErrors = new();
        static List<string> Errs(string e) => e == null ? new List<string>() : new List<string> { e };
        static List<object> ErrObjs(string code, string e) => e == null ? new List<object>() : new List<object> { new { code, body = e } };

        /// <summary>The submit result {IsSubmitted, IsSubmittedSuccessfully, Errors, Model}.</summary>
        static object Submit(string error, object model) => new { IsSubmitted = true, IsSubmittedSuccessfully = error == null, Errors = Errs(error), Model = model };
        static object SubmitNoModel(string error) => new { IsSubmitted = true, IsSubmittedSuccessfully = error == null, Errors = Errs(error) };
        /// <summary>The Odoo-style wrapper {result: X}.</summary>
        static object Odoo(object x) => new { result = x };
        static object LowerList(List<object> list) => new { success = true, errors = NoErrors, result = list };
        static object UpperList(List<object> list) => new { Success = true, Errors = NoErrors, Result = list };
        static object ResultOnly(object x) => new { Result = x };

        public static void Map(WebApplication app)
        {
            // ---- IAccountServices
            app.MapGet("/api/Client/GetClient/{clientID}", (int clientID, ShopStore s) =>
            {
                var c = s.GetClient(clientID);
                return new { Success = c != null, Errors = ErrObjs("404", c == null ? "The account was not found." : null), Result = c };
            });
            app.MapPost("/api/Account/ChangePassword", (Params<ChangePasswordModel> b, ShopStore s) =>
            {
                var (e, m) = s.ChangePassword(b?.@params);
                return Odoo(Submit(e, m));
            });
            app.MapPost("/api/Client/UpdateClient", (Params<ClientModel> b, ShopStore s) =>
            {
                var (e, m) = s.UpdateClient(b?.@params);
                return Odoo(Submit(e, m));
            });

            // ---- IAramexService: a rate computed from the weight and the destination
            app.MapPost("/api/AramixApi/GetRateResponse", (RateBodyModel b, ShopStore s) =>
            {
                var w = b?.shipmentDetails?.actualWeight;
                double kg = w == null ? 0 : (w.unit?.Trim().ToUpperInvariant() is "LB" or "LBS" ? w.value * 0.45359237 : w.value);
                var dest = b?.destinationAddress;
                var (fee, error) = dest == null ? (0, "The destination address is missing.") : s.Locked(() => s.RateFor(kg, dest.countryCode, dest.city));
                string money(double v) => v.ToString("0.00", CultureInfo.InvariantCulture);
                return new
                {
                    transaction = b?.transaction,
                    notifications = new { notification = error == null ? null : new { code = "ERR01", message = error }, i = (string)null },
                    hasErrors = error != null,
                    totalAmount = new { currencyCode = s.Data.Currency, value = money(fee), i = (string)null },
                    rateDetails = new
                    {
                        amount = money(fee), otherAmount1 = money(0), otherAmount2 = money(0), otherAmount3 = money(0), otherAmount4 = money(0),
                        otherAmount5 = money(0), totalAmountBeforeTax = money(fee), taxAmount = money(0), i = (string)null
                    },
                    xmlns = (string)null
                };
            });

            // ---- ICategoryServices
            app.MapGet("/api/Category/GetAllParents", (ShopStore s) => LowerList(s.Parents()));
            app.MapGet("/api/CompanyBrand/GetAll", (ShopStore s) => UpperList(s.Locked(() => s.Data.Brands.Select(s.BrandOut).ToList())));
            // GET /api/Item/GetItemByCategory/541 (the "latest" call) is served by the {id} route below.
            app.MapGet("/api/Category/GetAllCategoryByBrandId/{BrandId}", (int BrandId, ShopStore s) => LowerList(s.CategoriesOfBrand(BrandId)));
            app.MapGet("/api/Category/GetAllCategoriesByParentId/{ParentCategoryID}", (int ParentCategoryID, ShopStore s) => LowerList(s.Children(ParentCategoryID)));

            // ---- ICommonService
            app.MapPost("/api/Common/SendContactUsMessage", (Params<ContactUsModel> b, ShopStore s) =>
            {
                var m = b?.@params;
                string e = m == null ? "The message is missing."
                    : string.IsNullOrWhiteSpace(m.senderName) ? "Please enter your name."
                    : string.IsNullOrWhiteSpace(m.senderEmail) || !m.senderEmail.Contains('@') ? "Please enter a valid email address."
                    : string.IsNullOrWhiteSpace(m.message) ? "Please write your message." : null;
                if (e == null) s.Keep(new ShopMessage { At = DateTime.UtcNow, Kind = "contact-us", Name = m.senderName, Email = m.senderEmail, Subject = m.subject, Text = m.message });
                return SubmitNoModel(e);
            });

            // ---- ICountriesService
            app.MapGet("/api/Country/GetAll", (ShopStore s) => ResultOnly(s.Locked(() => s.Data.Countries.Select(s.CountryOut).ToList())));
            app.MapGet("/api/LookUps/GetCities/{Id}", (int Id, ShopStore s) =>
                ResultOnly(s.Locked(() => s.Data.Cities.Where(c => c.CountryID == Id).Select(s.CityOut).ToList())));
            app.MapGet("/api/City/GetCity/{Id}", (int Id, ShopStore s) => ResultOnly(s.Locked(() => s.CityOut(s.Data.Cities.FirstOrDefault(c => c.Id == Id)))));

            // ---- IFavoriteService
            app.MapPost("/api/ClientFavorite/AddClientFavorite", (Params<ClientFavoriteModel> b, ShopStore s) =>
            {
                var (e, m) = s.AddFavorite(b?.@params);
                return Odoo(Submit(e, m));
            });
            app.MapGet("/api/ClientFavorite/GetItemsFavoritesByClientId/{id}", (int id, ShopStore s) => LowerList(s.FavoriteItems(id)));
            app.MapGet("/api/ClientFavorite/GetAllItemFavoritesByClientId/{id}", (int id, ShopStore s) => LowerList(s.Favorites(id)));
            app.MapGet("/api/ClientFavorite/UnFavourite/itemId={itemId}&clientId={clientId}", (int itemId, int clientId, ShopStore s) =>
                SubmitNoModel(s.RemoveFavorite(itemId, clientId)));

            // ---- IItemsServices
            app.MapGet("/api/Item/GetItemDetails/{Id}", (int Id, ShopStore s) =>
            {
                var i = s.ItemDetails(Id);
                return new { Success = i != null, Errors = ErrObjs("404", i == null ? "The product was not found." : null), Result = i };
            });
            app.MapGet("/api/ItemsAccessory/GetItemsRelatedAccessories/{itemID}", (int itemID, ShopStore s) => UpperList(s.Accessories(itemID)));
            app.MapGet("/api/ItemRate/GetAllRatesPerItem/{itemID}", (int itemID, ShopStore s) => UpperList(s.Rates(itemID)));
            app.MapGet("/api/Category/SearchCategory/{searchText?}", (string searchText, ShopStore s) => UpperList(s.SearchCategories(searchText)));
            app.MapPost("/api/Item/FilterSearchResult", (Params<FilterDTO> b, ShopStore s) => Odoo(s.Filter(b?.@params)));
            app.MapGet("/api/Item/GetItemByCategory/{id}", (int id, ShopStore s) => LowerList(s.ItemsOfCategory(id)));
            app.MapPost("/api/Common/SendPriceMatchingLink", (Params<PriceMatchModel> b, ShopStore s) =>
            {
                var m = b?.@params;
                string e = m == null ? "The request is missing."
                    : !Uri.TryCreate(m.url?.Trim(), UriKind.Absolute, out var u) || (u.Scheme != "http" && u.Scheme != "https") ? "Please enter the link of the offer (http or https)."
                    : string.IsNullOrWhiteSpace(m.comment) ? "Please add a comment." : null;
                if (e == null) s.Keep(new ShopMessage { At = DateTime.UtcNow, Kind = "price-match", Url = m.url.Trim(), Text = m.comment });
                return Odoo(new
                {
                    IsSubmitted = true, IsSubmittedSuccessfully = e == null, Errors = Errs(e),
                    Model = e == null ? new List<string> { "Thank you! We received your price match request and will contact you soon." } : new List<string>()
                });
            });
            app.MapPost("/api/ItemRate/AddItemRate", (Params<ItemRateModel> b, ShopStore s) =>
            {
                var (e, m) = s.AddRate(b?.@params);
                return Odoo(Submit(e, m));
            });

            // ---- IOrderService
            app.MapGet("/api/Order/GetClientOrder/{ClientId}", (int ClientId, ShopStore s) => LowerList(s.ClientOrders(ClientId)));
            app.MapGet("/api/Order/GetOrder/{Id}", (int Id, ShopStore s) =>
            {
                var o = s.GetOrder(Id);
                return new { success = o != null, errors = ErrObjs("404", o == null ? "The order was not found." : null), result = o };
            });
            app.MapGet("/api/Order/GetClientLastOrder/{ClientId}", (int ClientId, ShopStore s) => LowerList(s.ClientCart(ClientId)));
            app.MapPost("/api/Order/UpdateOrder", (Params<OrderModel> b, ShopStore s) =>
            {
                var (e, o) = s.UpdateOrder(b?.@params);
                return Odoo(Submit(e, o == null ? null : s.OrderModelOutLocked(o)));
            });
            app.MapPost("/api/Order/AddOrder", (Params<OrderModel> b, ShopStore s) =>
            {
                var (e, o) = s.AddOrder(b?.@params);
                return Odoo(Submit(e, o == null ? new List<object>() : new List<object> { s.OrderOutLocked(o) }));
            });
            app.MapGet("/api/Order/GetOrderWegiht/{OrderId}", (int OrderId, ShopStore s) =>
                s.OrderWeight(OrderId) is double w ? Results.Json(new { weight = w }) : Results.NotFound());
            app.MapGet("/api/OrderItem/DeleteOrderItem/{id}", (int id, ShopStore s) => SubmitNoModel(s.DeleteOrderItem(id)));

            // ---- IQrCodeService: the echoed model is under a lower-case "model"
            app.MapPost("/api/Invoice/QRCode", (Params<QrCodeModel> b, ShopStore s) =>
            {
                var m = b?.@params;
                var e = s.ClaimInvoice(m);
                return Odoo(new { IsSubmitted = true, IsSubmittedSuccessfully = e == null, Errors = Errs(e), model = m == null ? null : new { m.QRCode, m.clientID } });
            });

            // ---- IRegisterService
            app.MapPost("/api/Account/ClientLogin", (Params<ClientLoginModel> b, ShopStore s) =>
            {
                var (e, m) = s.Login(b?.@params);
                return Odoo(Submit(e, m));
            });
            app.MapPost("/api/Client/AddClient", (Params<ClientModel> b, ShopStore s) =>
            {
                var (e, m) = s.Register(b?.@params);
                return Odoo(Submit(e, m));
            });
            app.MapPost("/api/Account/ActivateClient", (Params<ClientModel> b, ShopStore s) =>
            {
                var (e, m) = s.Activate(b?.@params);
                return Odoo(Submit(e, m));
            });
            app.MapGet("/api/Account/SendForgetPasswordCode/{phone}", (string phone, ShopStore s) => SubmitNoModel(s.SendForgetPasswordCode(phone)));
            app.MapPost("/api/Account/ResetPassword", (Params<ClientModel> b, ShopStore s) => Odoo(SubmitNoModel(s.ResetPassword(b?.@params))));
            app.MapGet("/api/Account/ClientSocialLogin/{FacebookId}", (string FacebookId, ShopStore s) =>
            {
                var (e, m) = s.SocialLogin(FacebookId);
                return Submit(e, m);
            });

            // ---- IShippingData
            app.MapGet("/api/OrderShippingData/getDefaultAddressbyClientId/{ClientId}", (int ClientId, ShopStore s) => ResultOnly(s.DefaultShippingData(ClientId)));
            app.MapPost("/api/OrderShippingData/AddOrderShippingData", (OrderShippingDataModel b, ShopStore s) =>
            {
                var (e, m) = s.AddShippingData(b);
                return Submit(e, m);
            });

            // ---- IVoucherService
            app.MapGet("/api/ClientVoucher/GetAllClientVouchersByClientId/{ClientId}", (int ClientId, ShopStore s) => UpperList(s.ClientVouchers(ClientId)));
            app.MapGet("/api/Order/ValidatePromoCode/clientId={clientId}&promoCode={promoCode}", (int clientId, string promoCode, ShopStore s) =>
            {
                var (e, v) = s.ValidatePromo(clientId, promoCode);
                return new { Errors = Errs(e), Result = v };
            });
            app.MapGet("/api/Order/RemovePromoCode/{clientVoucherId}", (int clientVoucherId, ShopStore s) =>
            {
                var (e, m) = s.RemovePromo(clientVoucherId);
                return Submit(e, m);
            });
            app.MapGet("/api/Voucher/GetValidVouchers", (ShopStore s) => UpperList(s.ValidVouchers()));
            app.MapPost("/api/ClientVoucher/AddClientVoucher", (Params<ClientVoucherModel> b, ShopStore s) =>
            {
                var (e, m) = s.Redeem(b?.@params);
                return Odoo(Submit(e, m));
            });

            // ---- IValuService and the payment pages (billing stand-in)
            app.MapPost("/api/ValuApi/Create_Pay_Page", (JsonElement body, HttpContext ctx, ShopStore s) =>
            {
                string reference = Field(body, "referenceno", "orderid", "cartid", "ordernumber");
                double? amount = double.TryParse(Field(body, "amount", "cartamount", "totalpaid"), NumberStyles.Float, CultureInfo.InvariantCulture, out var a) ? a : null;
                var order = reference == null ? null : int.TryParse(reference, out var oid) ? s.FindOrder(oid)
                    : s.Locked(() => s.Data.Orders.FirstOrDefault(o => o.OrderNumber == reference));
                string error = order == null ? "The order was not found." : order.OrderStatus != 0 ? "This order has already been submitted." : null;
                PaymentRow pay = null;
                if (error == null)
                {
                    var due = s.Locked(() => s.Totals(order).Paid);
                    if (amount.HasValue && Math.Abs(amount.Value - due) > 0.01) error = "The amount does not match the order total.";
                    else (error, pay) = s.NewPayment("valu", order.Id, due, Field(body, "currency", "cartcurrency"));
                }
                return new
                {
                    Result = error ?? "The payment page is ready.", Response_code = error == null ? "created" : "rejected",
                    Pt_invoice_id = pay?.Id.ToString(), Amount = pay?.Amount.ToString("0.00", CultureInfo.InvariantCulture), Currency = pay?.Currency,
                    Reference_no = order?.OrderNumber ?? reference, Transaction_id = (string)null,
                    Payment_url = pay == null ? null : $"{ctx.Request.Scheme}://{ctx.Request.Host}/ValuApi/PayPage/{pay.Id}", P_id = pay?.Id ?? 0
                };
            });
            app.MapGet("/ValuApi/PayPage/{pId}", (int pId, ShopStore s) =>
            {
                var pay = s.Payment(pId);
                if (pay == null) return Results.Redirect($"/ValuApi/PaymentFailed/{pId}?status=unknown-payment");
                pay.Paid = ShopServerHost.PaymentsAnswerPaid;
                return Results.Redirect(pay.Paid ? $"/ValuApi/PaymentSuccess/{pId}" : $"/ValuApi/PaymentFailed/{pId}?status=unpaid");
            });
            app.MapGet("/MobilePayment/PayPage", (HttpRequest r, ShopStore s) =>
            {
                string q(string k) => r.Query[k].ToString().Trim().Trim('"');
                var id = q("OrderId");
                var order = int.TryParse(id, out var oid) ? s.FindOrder(oid) : null;
                if (order == null) return Results.Redirect($"/MobilePayment/PaymentFailed?OrderId={Uri.EscapeDataString(id)}&status=unknown-order");
                if (order.OrderStatus != 0) return Results.Redirect($"/MobilePayment/PaymentFailed?OrderId={oid}&status=order-closed");
                var due = s.Locked(() => s.Totals(order).Paid);
                if (double.TryParse(q("TotalPaid"), NumberStyles.Float, CultureInfo.InvariantCulture, out var asked) && Math.Abs(asked - due) > 0.01)
                    return Results.Redirect($"/MobilePayment/PaymentFailed?OrderId={oid}&status=amount-mismatch");
                var (_, pay) = s.NewPayment("card", oid, due, null);
                pay.Paid = ShopServerHost.PaymentsAnswerPaid;
                return Results.Redirect(pay.Paid ? $"/MobilePayment/PaymentSuccess?OrderId={oid}" : $"/MobilePayment/PaymentFailed?OrderId={oid}&status=unpaid");
            });
            foreach (var page in new[] { "/MobilePayment/PaymentSuccess", "/MobilePayment/PaymentFailed", "/ValuApi/PaymentSuccess/{pId}", "/ValuApi/PaymentFailed/{pId}" })
            {
                var paid = page.Contains("Success");
                app.MapGet(page, (HttpRequest r) => Results.Content(
                    $"<html><body><h1>{(paid ? "Payment received" : "Payment not completed")}</h1><p>{System.Net.WebUtility.HtmlEncode(r.Query["status"].ToString())}</p></body></html>",
                    "text/html"));
            }
        }

        /// <summary>A top-level field of a JSON body, matched by name ignoring case, '_' and '-'.</summary>
        static string Field(JsonElement body, params string[] names)
        {
            if (body.ValueKind != JsonValueKind.Object) return null;
            foreach (var p in body.EnumerateObject())
            {
                var n = p.Name.Replace("_", "").Replace("-", "").ToLowerInvariant();
                if (names.Contains(n) && p.Value.ValueKind is JsonValueKind.String or JsonValueKind.Number)
                    return p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            }
            return null;
        }
    }
}
