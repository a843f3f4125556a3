// Stand-in for the shop's back end: the in-memory store, seeded from seed.json, and the shop's rules
// (accounts, favourites, orders and totals, vouchers and points, rates, shipping). Answers are built
// with the exact property names of the app's model classes (src/*.cs).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using ShopServer.Requests;

namespace ShopServer
{
    // ---- rows of the store (also the shape of seed.json) ----
    public class CategoryRow { public int Id; public int? ParentID; public bool Hidden; public string Name, NameAr, Description, DescriptionAr, IconName, GroupCode; }
    public class BrandRow { public int Id; public string Name, NameAr, Description, DescriptionAr, IconName; }
    public class SpecRow { public int Id; public string Name, NameAr, MeasuringUnit, MeasuringUnitAr; }
    public class NationRow { public int Id; public string Name, NameAr; }
    public class ItemSpecRow { public int Id, SpecsID; public string Value, ValueAr; }
    public class TechSpecRow { public string Value, ValueAr; public int SpecType; }
    public class ItemRow
    {
        public int Id, CompanyBrandID, Type = 1, PriceId; public int? NationID; public double Price, StockCount, Weight;
        public string Name, NameAr, Description, DescriptionAr, IconName, ModelNumber, Code, Power, MetaKeys, MetaKeysAR;
        public List<int> CategoryIDs = new(), AccessoryIDs = new();
        public List<ItemSpecRow> Specs = new(); public List<TechSpecRow> TechnicalSpecs = new();
    }
    public class CountryRow { public int Id; public string Code, InternationalCallingNumber, Name, NameAr, Description, DescriptionAr; }
    public class CityRow { public int Id, CountryID; public string Name, NameAr; }
    public class CompanyCategoryRow { public int Id; public string Name, NameAr; }
    public class VoucherRow
    {
        public int Id, Points, VoucherType = 1, ValidDurationByMonth; public double Amount; public bool ByAnotherSupplier;
        public string Title, TitleAr, Description, DescriptionAr, PromoCode; public DateTime? ValidTo;
    }
    public class ClientPointRow { public int Id, ClientID, Points; public int? OrderID; public string Reason; public DateTime Date; }
    public class ClientRow
    {
        public int Id; public string FirstName, LastName, Email, Mobile, Password, PasswordHash, ImageName, Address, FaceBookID, BirthDate,
            VerificationCode, ForgetPasswordCode, InvitationCode, CompanyName;
        public JsonElement? Gender; public int? CityID, CompanyCategoryId, NoOfEmployees, ClientTitle, SocialMedia;
        public bool IsActive; public bool? IsCorporate;
    }
    public class ClientVoucherRow { public int Id, ClientID, VoucherID; public bool IsUsed; public DateTime? ValidTill; }
    public class FavoriteRow { public int Id, ClientID, ItemID; }
    public class RateRow { public int Id, ItemID, ClientID, RateValue; public string Title, Description; public DateTime RateDate; }
    public class LineRow { public int Id, ItemID; public double Price, Quantity; }
    public class OrderRow
    {
        public int Id, ClientID, OrderStatus; public int? PaymentMethod, ClientVoucherID; public string OrderNumber, BankTransferFile, AramexNumber;
        public DateTime CreationDate, LastUpdatedDate; public List<LineRow> Lines = new();
    }
    public class ShippingRow
    {
        public int Id, OrderID; public int? CityID, CountryID; public bool? PickFromStore, SetDefaultAddress;
        public string Address, LandMarks, Lat, Lon, ContactPhone, SecondContactPhone, FirstName, LastName, ZipCode, CountryPrefix;
    }
    public class InvoiceRow { public string QRCode; public double Amount; public int Points; public int? ClaimedBy; }
    public class ShippingRateRow { public string CountryCode, City; public double BaseFee, PerKg; }
    public class ShopMessage { public DateTime At; public string Kind, Name, Email, Subject, Text, Url; }
    public class PaymentRow { public int Id, OrderID; public string Gateway, Currency; public double Amount; public bool Paid; }

    public class SeedData
    {
        public List<CategoryRow> Categories = new(); public List<BrandRow> Brands = new(); public List<SpecRow> Specs = new();
        public List<NationRow> Nations = new(); public List<ItemRow> Items = new(); public List<CountryRow> Countries = new();
        public List<CityRow> Cities = new(); public List<CompanyCategoryRow> CompanyCategories = new(); public List<VoucherRow> Vouchers = new();
        public List<ClientRow> Clients = new(); public List<ClientPointRow> ClientPoints = new(); public List<ClientVoucherRow> ClientVouchers = new();
        public List<FavoriteRow> Favorites = new(); public List<RateRow> Rates = new(); public List<OrderRow> Orders = new();
        public List<ShippingRow> ShippingData = new(); public List<InvoiceRow> Invoices = new(); public List<ShippingRateRow> ShippingRates = new();
        public double FreeShippingOver; public string Currency = "EGP";
    }

    /// <summary>The shop's data and rules. Every public operation takes the store's lock.</summary>
    public class ShopStore
    {
        public SeedData Data { get; private set; }
        public List<ShopMessage> Messages { get; } = new();
        public List<PaymentRow> Payments { get; } = new();
        readonly object gate = new();
        int nextId = 1000;

        public static ShopStore Load(string seedPath)
        {
            var o = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            var data = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(seedPath), o);
            var store = new ShopStore { Data = data };
            foreach (var c in data.Clients) { c.PasswordHash = Hash(c.Password); c.Password = null; }
            foreach (var i in data.Items) foreach (var s in i.Specs) if (s.Id == 0) s.Id = store.NewId();
            return store;
        }

        int NewId() => ++nextId;
        public T Locked<T>(Func<T> f) { lock (gate) return f(); }

        // ---------------------------------------------------------------- helpers
        public static string Hash(string password) =>
            password == null ? null : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("draritra:" + password)));

        static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
        /// <summary>Two phone numbers are the same line when their last 10 digits agree (01001234567 = +20 100 123 4567).</summary>
        public static bool SameMobile(string a, string b)
        {
            string x = Digits(a), y = Digits(b);
            if (x.Length == 0 || y.Length == 0) return false;
            return (x.Length > 10 ? x[^10..] : x) == (y.Length > 10 ? y[^10..] : y);
        }
        static string NewCode() => RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        static bool Has(string s, string q) => s != null && s.Contains(q, StringComparison.OrdinalIgnoreCase);
        static double R2(double v) => Math.Round(v, 2, MidpointRounding.AwayFromZero);

        ItemRow Item(int id) => Data.Items.FirstOrDefault(i => i.Id == id);
        ClientRow Client(int id) => Data.Clients.FirstOrDefault(c => c.Id == id);
        OrderRow Order(int id) => Data.Orders.FirstOrDefault(o => o.Id == id);
        CityRow City(int? id) => Data.Cities.FirstOrDefault(c => c.Id == id);
        VoucherRow Voucher(int id) => Data.Vouchers.FirstOrDefault(v => v.Id == id);
        OrderRow OpenCart(int clientId) => Data.Orders.Where(o => o.ClientID == clientId && o.OrderStatus == 0).OrderByDescending(o => o.Id).FirstOrDefault();
        public int PointsOf(int clientId) => Data.ClientPoints.Where(p => p.ClientID == clientId).Sum(p => p.Points);

        IEnumerable<int> Subtree(int categoryId)
        {
            yield return categoryId;
            foreach (var c in Data.Categories.Where(c => c.ParentID == categoryId))
                foreach (var id in Subtree(c.Id)) yield return id;
        }
        bool InCategory(ItemRow i, int categoryId) { var ids = Subtree(categoryId).ToHashSet(); return i.CategoryIDs.Any(ids.Contains); }
        bool VoucherValid(VoucherRow v) => v != null && (v.ValidTo == null || v.ValidTo >= DateTime.UtcNow);
        bool GrantUsable(ClientVoucherRow g) => g != null && !g.IsUsed && (g.ValidTill == null || g.ValidTill >= DateTime.UtcNow) && VoucherValid(Voucher(g.VoucherID));

        // ---------------------------------------------------------------- answers (app class shapes)
        /// <summary>A category with its children (depth levels); with a brand, only what holds that brand's items.</summary>
        public object CategoryOut(CategoryRow c, int depth = 1, int? brandId = null)
        {
            bool Ok(ItemRow i) => brandId == null || i.CompanyBrandID == brandId;
            return new
            {
                c.Id, c.Name, c.Description, c.NameAr, c.DescriptionAr, c.IconName,
                ItemCategories = Data.Items.Where(i => i.CategoryIDs.Contains(c.Id) && Ok(i)).Select(i => ItemOut(i, false)).ToList(),
                c.GroupCode,
                Childs = depth <= 0 ? new List<object>() : Data.Categories
                    .Where(x => x.ParentID == c.Id && !x.Hidden && (brandId == null || Data.Items.Any(i => Ok(i) && InCategory(i, x.Id))))
                    .Select(x => CategoryOut(x, depth - 1, brandId)).ToList(),
                Parents = (object)null
            };
        }
        public object CategoryDtoOut(CategoryRow c) => new { c.Id, c.Name, c.Description, c.NameAr, c.DescriptionAr, c.IconName };
        public object BrandOut(BrandRow b) => new { b.IconName, Items = (object)null, b.Name, b.Description, b.NameAr, b.DescriptionAr, b.Id };
        public object CityOut(CityRow c) => c == null ? null : new { c.CountryID, c.Name, c.NameAr, c.Id };
        public object CountryOut(CountryRow c) => new
        {
            Cities = Data.Cities.Where(x => x.CountryID == c.Id).Select(CityOut).ToList(),
            c.Code, c.InternationalCallingNumber, c.Name, c.Description, c.NameAr, c.DescriptionAr, c.Id
        };

        public object RateOut(RateRow r)
        {
            var c = Client(r.ClientID);
            return new { r.Id, r.ItemID, r.ClientID, Name = c == null ? "" : (c.FirstName + " " + c.LastName).Trim(), r.Title, r.Description, Rate = r.RateValue, r.RateValue, r.RateDate };
        }

        public object ItemOut(ItemRow i, bool full)
        {
            var brand = Data.Brands.FirstOrDefault(b => b.Id == i.CompanyBrandID);
            var nation = Data.Nations.FirstOrDefault(n => n.Id == i.NationID);
            var rates = Data.Rates.Where(r => r.ItemID == i.Id).ToList();
            return new
            {
                i.IconName, CompanyBrandID = brand == null ? null : (int?)i.CompanyBrandID, i.Id, i.Name, i.Description, i.NameAr, i.DescriptionAr,
                Nation = nation == null ? null : new { nation.Id, nation.Name, nation.NameAr },
                ItemSpecs = i.Specs.Select(s =>
                {
                    var spec = Data.Specs.FirstOrDefault(x => x.Id == s.SpecsID);
                    return new
                    {
                        s.Value, s.ValueAr, s.SpecsID,
                        Specs = spec == null ? null : new { spec.Id, spec.Name, spec.NameAr, spec.MeasuringUnit, spec.MeasuringUnitAr },
                        ItemID = i.Id, s.Id
                    };
                }).ToList(),
                StockCount = (double?)i.StockCount, i.ModelNumber, i.Code, i.Power, Type = (int?)i.Type, i.MetaKeys, i.MetaKeysAR,
                ChildAccessories = full ? i.AccessoryIDs.Select(Item).Where(a => a != null).Select(a => AccessoryOut(i, a)).ToList() : null,
                ParentProduct = full ? Data.Items.Where(p => p.AccessoryIDs.Contains(i.Id)).Select(p => AccessoryOut(p, i)).ToList() : null,
                ItemRates = full ? rates.Select(RateOut).ToList() : null,
                ItemTechnicalSpecs = i.TechnicalSpecs.Select(t => new { t.Value, t.ValueAr, t.SpecType }).ToList(),
                BrandName = brand?.Name, BrandNameAr = brand?.NameAr, BrandIconName = brand?.IconName,
                TotalRates = (double?)(rates.Count == 0 ? 0 : Math.Round(rates.Average(r => r.RateValue), 1)),
                ItemPriceId = (int?)i.PriceId, ItemPrice = (double?)i.Price
            };
        }
        object AccessoryOut(ItemRow parent, ItemRow child) => new
        {
            ParentItemID = parent.Id, ChildItemID = child.Id, ParentItem = ItemOut(parent, false), ChildItem = ItemOut(child, false),
            Id = parent.Id * 10000 + child.Id
        };

        public object ClientOut(ClientRow c) => new
        {
            id = c.Id, firstName = c.FirstName, lastName = c.LastName, email = c.Email, mobile = c.Mobile, birthDate = c.BirthDate,
            hashedPassword = (string)null, imageName = c.ImageName, address = c.Address, faceBookID = c.FaceBookID, gender = c.Gender,
            verificationCode = (string)null, forgetPasswordCode = (string)null, invitationCode = c.InvitationCode, cityID = c.CityID,
            clientPoints = Data.ClientPoints.Where(p => p.ClientID == c.Id).Select(p => new { p.ClientID, p.OrderID, p.Points, p.Id }).ToList(),
            points = (int?)PointsOf(c.Id), isActive = c.IsActive, isCorporate = c.IsCorporate, companyName = c.CompanyName,
            companyCategoryId = c.CompanyCategoryId, companyCategoryName = Data.CompanyCategories.FirstOrDefault(x => x.Id == c.CompanyCategoryId)?.Name,
            noOfEmployees = c.NoOfEmployees, clientTitle = c.ClientTitle, socialMedia = c.SocialMedia
        };
        public object ClientModelOut(ClientRow c) => new
        {
            id = c.Id, name = (c.FirstName + " " + c.LastName).Trim(), firstName = c.FirstName, lastName = c.LastName, email = c.Email,
            mobile = c.Mobile, phone = c.Mobile, birthDate = c.BirthDate, password = (string)null, imageName = c.ImageName, address = c.Address,
            faceBookID = c.FaceBookID, gender = c.Gender ?? JsonSerializer.SerializeToElement(0), verificationCode = (string)null,
            forgetPasswordCode = (string)null, cityID = c.CityID, invitationCode = c.InvitationCode, points = (int?)PointsOf(c.Id),
            isActive = c.IsActive, isCorporate = c.IsCorporate, companyName = c.CompanyName, companyCategoryId = c.CompanyCategoryId,
            companyCategoryName = Data.CompanyCategories.FirstOrDefault(x => x.Id == c.CompanyCategoryId)?.Name,
            noOfEmployees = c.NoOfEmployees, clientTitle = c.ClientTitle, socialMedia = c.SocialMedia, hashedPassword = (string)null
        };

        public object VoucherOut(VoucherRow v) => v == null ? null : new
        {
            v.Id, v.Title, v.TitleAr, v.Description, v.DescriptionAr, v.Points, v.Amount, v.VoucherType, v.ValidDurationByMonth,
            ByAnotherSupplier = (bool?)v.ByAnotherSupplier, v.ValidTo
        };
        public object ClientVoucherOut(ClientVoucherRow g) => new { g.ClientID, g.VoucherID, g.IsUsed, g.ValidTill, Voucher = VoucherOut(Voucher(g.VoucherID)), g.Id };
        public object ClientVoucherModelOut(ClientVoucherRow g) => new { id = (int?)g.Id, clientID = g.ClientID, voucherID = g.VoucherID, validTill = g.ValidTill ?? DateTime.MaxValue, isUsed = g.IsUsed };

        public object ShippingOut(ShippingRow s) => new
        {
            s.OrderID, s.Address, s.LandMarks, s.Lat, s.Lon, s.ContactPhone, s.SecondContactPhone, s.FirstName, s.LastName, s.ZipCode,
            s.CountryPrefix, s.CityID, s.CountryID, City = CityOut(City(s.CityID)), s.PickFromStore, s.SetDefaultAddress, s.Id
        };
        public object ShippingModelOut(ShippingRow s) => new
        {
            orderID = s.OrderID.ToString(), address = s.Address, landMarks = s.LandMarks, lat = s.Lat, lon = s.Lon, contactPhone = s.ContactPhone,
            secondContactPhone = s.SecondContactPhone, firstName = s.FirstName, lastName = s.LastName, zipCode = s.ZipCode,
            countryPrefix = s.CountryPrefix, cityID = s.CityID, countryID = s.CountryID, setDefaultAddress = s.SetDefaultAddress,
            pickFromStore = s.PickFromStore, id = (int?)s.Id
        };

        public object OrderOut(OrderRow o)
        {
            var t = Totals(o);
            return new
            {
                o.OrderNumber, o.ClientID, o.BankTransferFile, IsFreeShipping = t.Free, ShippingErrors = t.ShippingError, o.AramexNumber,
                o.ClientVoucherID, o.PaymentMethod, o.OrderStatus, TotalPaid = (double?)t.Paid, TotalDiscount = (double?)t.Discount,
                OrderItems = o.Lines.Select(l => new
                {
                    l.Id, OrderID = o.Id, l.ItemID, ItemPrice = (double?)LinePrice(o, l), l.Quantity,
                    Item = Item(l.ItemID) is { } it ? ItemOut(it, false) : null
                }).ToList(),
                OrderShippingData = Data.ShippingData.Where(s => s.OrderID == o.Id).Select(ShippingOut).ToList(),
                o.Id, o.CreationDate, o.LastUpdatedDate
            };
        }
        public object OrderModelOut(OrderRow o)
        {
            var t = Totals(o);
            return new
            {
                orderNumber = o.OrderNumber, clientID = o.ClientID, clientVoucherID = o.ClientVoucherID, paymentMethod = o.PaymentMethod,
                bankTransferFile = o.BankTransferFile, orderStatus = o.OrderStatus,
                orderItems = o.Lines.Select(l => { var it = Item(l.ItemID); return new
                {
                    orderID = o.Id, itemID = l.ItemID, itemPrice = (double?)LinePrice(o, l), quantity = l.Quantity, id = (int?)l.Id,
                    name = it?.Name, description = it?.Description, nameAr = it?.NameAr, descriptionAr = it?.DescriptionAr
                }; }).ToList(),
                orderShippingData = Data.ShippingData.Where(s => s.OrderID == o.Id).Select(ShippingModelOut).ToList(),
                aramexNumber = o.AramexNumber, shippingFees = t.Shipping, isFreeShipping = t.Free, shippingErrors = t.ShippingError,
                id = (int?)o.Id, name = o.OrderNumber, description = (string)null, nameAr = (string)null, descriptionAr = (string)null
            };
        }

        // ---------------------------------------------------------------- totals and shipping rate
        /// <summary>An open cart is priced at today's prices; a submitted order keeps the prices it was submitted with.</summary>
        double LinePrice(OrderRow o, LineRow l) => o.OrderStatus == 0 ? (Item(l.ItemID)?.Price ?? l.Price) : l.Price;

        public double WeightOf(OrderRow o) => R2(o.Lines.Sum(l => (Item(l.ItemID)?.Weight ?? 0) * l.Quantity));

        public record OrderTotals(double Subtotal, double Discount, double Shipping, double Paid, bool Free, string ShippingError);
        public OrderTotals Totals(OrderRow o)
        {
            double sub = R2(o.Lines.Sum(l => LinePrice(o, l) * l.Quantity)), discount = 0, shipping = 0;
            var grant = Data.ClientVouchers.FirstOrDefault(g => g.Id == o.ClientVoucherID);
            var v = grant == null ? null : Voucher(grant.VoucherID);
            if (v != null) discount = R2(Math.Min(sub, v.VoucherType == 2 ? sub * v.Amount / 100 : v.Amount));
            bool free = Data.FreeShippingOver > 0 && sub - discount >= Data.FreeShippingOver;
            string error = null;
            var ship = Data.ShippingData.Where(s => s.OrderID == o.Id).OrderByDescending(s => s.Id).FirstOrDefault();
            if (ship != null && ship.PickFromStore == true) free = true;
            else if (ship != null && !free)
            {
                var city = City(ship.CityID);
                var country = Data.Countries.FirstOrDefault(c => c.Id == (ship.CountryID ?? city?.CountryID));
                var rate = RateFor(WeightOf(o), country?.Code, city?.Name);
                if (rate.error != null) error = rate.error; else shipping = rate.fee;
            }
            return new OrderTotals(sub, discount, shipping, R2(sub - discount + shipping), free, error);
        }

        /// <summary>Shipping fee for a weight (kg) to a destination: base fee + per started kg, by city, else by country.</summary>
        public (double fee, string error) RateFor(double weightKg, string countryCode, string city)
        {
            if (weightKg <= 0) return (0, "The shipment weight must be greater than zero.");
            var rows = Data.ShippingRates.Where(r => string.Equals(r.CountryCode, countryCode, StringComparison.OrdinalIgnoreCase)).ToList();
            var row = rows.FirstOrDefault(r => r.City != null && string.Equals(r.City, city?.Trim(), StringComparison.OrdinalIgnoreCase))
                      ?? rows.FirstOrDefault(r => r.City == null);
            if (row == null) return (0, $"We do not ship to {(string.IsNullOrEmpty(city) ? "" : city + ", ")}{countryCode ?? "an unknown country"}.");
            return (R2(row.BaseFee + row.PerKg * Math.Ceiling(weightKg)), null);
        }

        // ---------------------------------------------------------------- catalogue
        public List<object> Parents() => Locked(() => Data.Categories.Where(c => c.ParentID == null && !c.Hidden).Select(c => CategoryOut(c)).ToList());
        public List<object> Children(int parentId) => Locked(() => Data.Categories.Where(c => c.ParentID == parentId && !c.Hidden).Select(c => CategoryOut(c)).ToList());

        /// <summary>Top categories holding items of the brand, their children narrowed to those holding the brand's items.</summary>
        public List<object> CategoriesOfBrand(int brandId) => Locked(() => Data.Categories
            .Where(c => c.ParentID == null && !c.Hidden && Data.Items.Any(i => i.CompanyBrandID == brandId && InCategory(i, c.Id)))
            .Select(c => CategoryOut(c, 1, brandId)).ToList());

        public List<object> SearchCategories(string text) => Locked(() => string.IsNullOrWhiteSpace(text) ? new List<object>() :
            Data.Categories.Where(c => !c.Hidden && (Has(c.Name, text.Trim()) || Has(c.NameAr, text.Trim()))).Select(CategoryDtoOut).ToList());

        public List<object> ItemsOfCategory(int id) => Locked(() => Data.Items.Where(i => InCategory(i, id)).Select(i => ItemOut(i, false)).ToList());
        public object ItemDetails(int id) => Locked(() => Item(id) is { } i ? ItemOut(i, true) : null);
        public List<object> Accessories(int id) => Locked(() =>
            Item(id) is { } p ? p.AccessoryIDs.Select(Item).Where(a => a != null).Select(a => AccessoryOut(p, a)).ToList() : new List<object>());
        public List<object> Rates(int itemId) => Locked(() => Data.Rates.Where(r => r.ItemID == itemId).OrderByDescending(r => r.RateDate).Select(RateOut).ToList());

        public (string error, object model) AddRate(ItemRateModel m) => Locked<(string, object)>(() =>
        {
            if (m == null) return ("The rating is missing.", null);
            if (m.rate < 1 || m.rate > 5) return ("The rate must be between 1 and 5 stars.", null);
            var c = Client(m.clientID);
            if (c == null || !c.IsActive) return ("Please log in to rate this product.", null);
            if (Item(m.itemID) == null) return ("The product was not found.", null);
            var r = Data.Rates.FirstOrDefault(x => x.ClientID == m.clientID && x.ItemID == m.itemID);
            if (r == null) Data.Rates.Add(r = new RateRow { Id = NewId(), ClientID = m.clientID, ItemID = m.itemID });
            r.RateValue = m.rate; r.Title = m.title; r.Description = m.description; r.RateDate = DateTime.UtcNow;
            return (null, new { rate = r.RateValue, title = r.Title, description = r.Description, clientID = r.ClientID, itemID = r.ItemID, id = (int?)r.Id });
        });

        /// <summary>
        /// Text / category / brand / spec search. Facets (categories, brands, specs) describe every item the
        /// text and categoryID match; items are then narrowed by the chosen categories, brands and spec values.
        /// </summary>
        public object Filter(FilterDTO f) => Locked(() =>
        {
            f ??= new FilterDTO();
            var text = f.searchText?.Trim();
            var basis = Data.Items.Where(i => string.IsNullOrEmpty(text) || Has(i.Name, text) || Has(i.NameAr, text) || Has(i.Description, text)
                    || Has(i.DescriptionAr, text) || Has(i.ModelNumber, text) || Has(i.Code, text) || Has(i.MetaKeys, text) || Has(i.MetaKeysAR, text)
                    || Has(Data.Brands.FirstOrDefault(b => b.Id == i.CompanyBrandID)?.Name, text)
                    || i.CategoryIDs.Any(cid => Data.Categories.Any(c => c.Id == cid && (Has(c.Name, text) || Has(c.NameAr, text)))))
                .Where(i => f.categoryID <= 0 || InCategory(i, f.categoryID)).ToList();
            var items = basis.Where(i => f.categories == null || f.categories.Count == 0 || f.categories.Any(c => InCategory(i, c)))
                .Where(i => f.brands == null || f.brands.Count == 0 || f.brands.Contains(i.CompanyBrandID))
                .Where(i => f.specs == null || f.specs.GroupBy(s => s.key).All(g => i.Specs.Any(s => s.SpecsID == g.Key
                    && g.Any(v => string.Equals(v.value, s.Value, StringComparison.OrdinalIgnoreCase) || string.Equals(v.value, s.ValueAr, StringComparison.OrdinalIgnoreCase)))))
                .OrderBy(i => i.Id).ToList();
            int per = f.rowperpage > 0 ? f.rowperpage : 10, page = f.page > 0 ? f.page : 1;
            var specs = basis.SelectMany(i => i.Specs).GroupBy(s => s.SpecsID).Select(g =>
            {
                var spec = Data.Specs.FirstOrDefault(x => x.Id == g.Key);
                return new
                {
                    specname = spec?.Name, specnameAr = spec?.NameAr, measuringUnit = spec?.MeasuringUnit, measuringUnitAR = spec?.MeasuringUnitAr,
                    id = g.Key, ValuesAr = g.Select(s => s.ValueAr).Where(v => v != null).Distinct().ToList(),
                    ValuesEn = g.Select(s => s.Value).Where(v => v != null).Distinct().ToList()
                };
            }).OrderBy(s => s.id).ToList();
            return new
            {
                Success = true, Errors = new List<object>(),
                Result = new
                {
                    Items = items.Skip((page - 1) * per).Take(per).Select(i => ItemOut(i, false)).ToList(),
                    Categories = Data.Categories.Where(c => !c.Hidden && basis.Any(i => i.CategoryIDs.Contains(c.Id))).Select(c => CategoryOut(c, 0)).ToList(),
                    CompanyBrands = Data.Brands.Where(b => basis.Any(i => i.CompanyBrandID == b.Id)).Select(BrandOut).ToList(),
                    Specs = specs
                },
                TotalPages = (items.Count + per - 1) / per, TotalItems = items.Count
            };
        });

        // ---------------------------------------------------------------- accounts
        string CheckProfile(ClientModel m, ClientRow self)
        {
            if (!string.IsNullOrWhiteSpace(m.email) && (!m.email.Contains('@') || !m.email.Contains('.'))) return "The email address is not valid.";
            if (m.cityID.HasValue && m.cityID > 0 && City(m.cityID) == null) return "The city was not found.";
            if (m.companyCategoryId.HasValue && m.companyCategoryId > 0 && !Data.CompanyCategories.Any(c => c.Id == m.companyCategoryId)) return "The company category was not found.";
            if (!string.IsNullOrWhiteSpace(m.email) && Data.Clients.Any(c => c != self && c.IsActive && string.Equals(c.Email, m.email.Trim(), StringComparison.OrdinalIgnoreCase)))
                return "This email address is already registered.";
            return null;
        }
        static void ApplyProfile(ClientRow c, ClientModel m)
        {
            string first = m.firstName, last = m.lastName;
            if (string.IsNullOrWhiteSpace(first) && !string.IsNullOrWhiteSpace(m.name))
            {
                var parts = m.name.Trim().Split(' ', 2); first = parts[0]; last ??= parts.Length > 1 ? parts[1] : null;
            }
            if (first != null) c.FirstName = first.Trim();
            if (last != null) c.LastName = last.Trim();
            if (m.email != null) c.Email = m.email.Trim();
            if (m.birthDate != null) c.BirthDate = m.birthDate;
            if (m.imageName != null) c.ImageName = m.imageName;
            if (m.address != null) c.Address = m.address;
            if (m.faceBookID != null) c.FaceBookID = m.faceBookID;
            if (m.gender.HasValue && m.gender.Value.ValueKind != JsonValueKind.Null) c.Gender = m.gender;
            if (m.cityID.HasValue && m.cityID > 0) c.CityID = m.cityID;
            if (m.invitationCode != null) c.InvitationCode = m.invitationCode;
            if (m.isCorporate.HasValue) c.IsCorporate = m.isCorporate;
            if (m.companyName != null) c.CompanyName = m.companyName;
            if (m.companyCategoryId.HasValue && m.companyCategoryId > 0) c.CompanyCategoryId = m.companyCategoryId;
            if (m.noOfEmployees.HasValue) c.NoOfEmployees = m.noOfEmployees;
            if (m.clientTitle.HasValue) c.ClientTitle = m.clientTitle;
            if (m.socialMedia.HasValue) c.SocialMedia = m.socialMedia;
        }

        public (string error, object model) Register(ClientModel m) => Locked<(string, object)>(() =>
        {
            if (m == null) return ("The registration data is missing.", null);
            var mobile = m.mobile ?? m.phone;
            if (Digits(mobile).Length < 8) return ("Please enter a valid mobile number.", null);
            if (string.IsNullOrEmpty(m.password) || m.password.Length < 6) return ("The password must be at least 6 characters.", null);
            if (string.IsNullOrWhiteSpace(m.firstName) && string.IsNullOrWhiteSpace(m.name)) return ("Please enter your name.", null);
            var c = Data.Clients.FirstOrDefault(x => SameMobile(x.Mobile, mobile));
            if (c != null && c.IsActive) return ("This mobile number is already registered.", null);
            var error = CheckProfile(m, c);
            if (error != null) return (error, null);
            if (c == null) Data.Clients.Add(c = new ClientRow { Id = NewId() });
            c.Mobile = mobile.Trim(); c.PasswordHash = Hash(m.password); c.IsActive = false;
            ApplyProfile(c, m);
            c.VerificationCode = NewCode();
            ShopServerHost.SendSms(c.Mobile, "activation", c.VerificationCode);
            return (null, ClientModelOut(c));
        });

        public (string error, object model) Activate(ClientModel m) => Locked<(string, object)>(() =>
        {
            if (m == null) return ("The activation data is missing.", null);
            var c = (m.id > 0 ? Client(m.id) : null) ?? Data.Clients.FirstOrDefault(x => SameMobile(x.Mobile, m.mobile ?? m.phone));
            if (c == null) return ("The account was not found.", null);
            if (c.IsActive) return ("This account is already activated.", null);
            if (string.IsNullOrEmpty(c.VerificationCode) || c.VerificationCode != m.verificationCode?.Trim()) return ("The activation code is not correct.", null);
            c.IsActive = true; c.VerificationCode = null;
            return (null, ClientModelOut(c));
        });

        public (string error, object model) Login(ClientLoginModel m) => Locked<(string, object)>(() =>
        {
            var c = m == null ? null : Data.Clients.FirstOrDefault(x => SameMobile(x.Mobile, m.mobile));
            if (c == null || c.PasswordHash != Hash(m.password ?? "")) return ("The mobile number or password is not correct.", null);
            if (!c.IsActive) return ("This account is not activated yet. Please enter the code we sent by SMS.", null);
            return (null, ClientModelOut(c));
        });

        public (string error, object model) SocialLogin(string socialId) => Locked<(string, object)>(() =>
        {
            var c = string.IsNullOrWhiteSpace(socialId) ? null : Data.Clients.FirstOrDefault(x => x.FaceBookID == socialId.Trim());
            if (c == null) return ("No account is linked to this sign-in.", null);
            if (!c.IsActive) return ("This account is not activated yet.", null);
            return (null, ClientModelOut(c));
        });

        public string SendForgetPasswordCode(string mobile) => Locked(() =>
        {
            var c = Data.Clients.FirstOrDefault(x => SameMobile(x.Mobile, mobile));
            if (c == null) return "No account is registered with this mobile number.";
            c.ForgetPasswordCode = NewCode();
            ShopServerHost.SendSms(c.Mobile, "reset", c.ForgetPasswordCode);
            return null;
        });

        public string ResetPassword(ClientModel m) => Locked(() =>
        {
            var c = m == null ? null : Data.Clients.FirstOrDefault(x => SameMobile(x.Mobile, m.mobile ?? m.phone));
            if (c == null) return "No account is registered with this mobile number.";
            if (string.IsNullOrEmpty(c.ForgetPasswordCode) || c.ForgetPasswordCode != m.forgetPasswordCode?.Trim()) return "The reset code is not correct.";
            if (string.IsNullOrEmpty(m.password) || m.password.Length < 6) return "The password must be at least 6 characters.";
            c.PasswordHash = Hash(m.password); c.ForgetPasswordCode = null;
            return null;
        });

        public (string error, object model) ChangePassword(ChangePasswordModel m) => Locked<(string, object)>(() =>
        {
            var c = m == null ? null : Client(m.clientId);
            if (c == null) return ("The account was not found.", null);
            if (c.PasswordHash != Hash(m.oldPassword ?? "")) return ("The current password is not correct.", null);
            if (string.IsNullOrEmpty(m.newPassword) || m.newPassword.Length < 6) return ("The new password must be at least 6 characters.", null);
            c.PasswordHash = Hash(m.newPassword);
            return (null, ClientModelOut(c));
        });

        public object GetClient(int id) => Locked(() => Client(id) is { } c ? ClientOut(c) : null);

        /// <summary>Updates the profile; the mobile number, password, activation and points are not changed here.</summary>
        public (string error, object model) UpdateClient(ClientModel m) => Locked<(string, object)>(() =>
        {
            var c = m == null ? null : Client(m.id);
            if (c == null) return ("The account was not found.", null);
            if (m.firstName != null && m.firstName.Trim() == "") return ("Please enter your first name.", null);
            if (m.lastName != null && m.lastName.Trim() == "") return ("Please enter your last name.", null);
            var error = CheckProfile(m, c);
            if (error != null) return (error, null);
            ApplyProfile(c, m);
            return (null, ClientModelOut(c));
        });

        // ---------------------------------------------------------------- favourites
        public (string error, object model) AddFavorite(ClientFavoriteModel m) => Locked<(string, object)>(() =>
        {
            if (m == null || Client(m.clientID) is not { IsActive: true }) return ("Please log in to use the wish list.", null);
            if (Item(m.itemID) == null) return ("The product was not found.", null);
            var f = Data.Favorites.FirstOrDefault(x => x.ClientID == m.clientID && x.ItemID == m.itemID);
            if (f == null) Data.Favorites.Add(f = new FavoriteRow { Id = NewId(), ClientID = m.clientID, ItemID = m.itemID });
            return (null, new { id = f.Id, clientID = f.ClientID, itemID = f.ItemID, item = (object)null });
        });
        public string RemoveFavorite(int itemId, int clientId) => Locked(() =>
            Data.Favorites.RemoveAll(x => x.ClientID == clientId && x.ItemID == itemId) > 0 ? null : "This product is not in the wish list.");
        public List<object> FavoriteItems(int clientId) => Locked(() =>
            Data.Favorites.Where(f => f.ClientID == clientId).Select(f => Item(f.ItemID)).Where(i => i != null).Select(i => ItemOut(i, false)).ToList());
        public List<object> Favorites(int clientId) => Locked(() => Data.Favorites.Where(f => f.ClientID == clientId).Select(f => (object)new
        {
            f.ClientID, f.ItemID, Client = Client(f.ClientID) is { } c ? ClientOut(c) : null, Item = Item(f.ItemID) is { } i ? ItemOut(i, false) : null, f.Id
        }).ToList());

        // ---------------------------------------------------------------- orders
        string CheckLines(IEnumerable<(int itemId, double qty)> lines)
        {
            foreach (var (itemId, qty) in lines)
            {
                var i = Item(itemId);
                if (i == null) return $"The product {itemId} was not found.";
                if (qty < 1 || qty != Math.Floor(qty)) return $"The quantity of {i.Name} must be a whole number of at least 1.";
                if (qty > i.StockCount) return i.StockCount <= 0 ? $"{i.Name} is out of stock." : $"Only {i.StockCount} of {i.Name} are left in stock.";
            }
            return null;
        }
        static List<(int itemId, double qty)> Merge(IEnumerable<OrderItemModel> lines) =>
            (lines ?? Enumerable.Empty<OrderItemModel>()).Where(l => l != null).GroupBy(l => l.itemID).Select(g => (g.Key, g.Sum(l => l.quantity))).ToList();

        /// <summary>Adds the lines to the client's open cart, or opens a new cart with them.</summary>
        public (string error, OrderRow order) AddOrder(OrderModel m) => Locked<(string, OrderRow)>(() =>
        {
            if (m == null || Client(m.clientID) is not { IsActive: true }) return ("Please log in to add products to the cart.", null);
            var lines = Merge(m.orderItems);
            if (lines.Count == 0) return ("The order has no products.", null);
            var cart = OpenCart(m.clientID);
            var wanted = lines.Select(l => (l.itemId, l.qty + (cart?.Lines.Where(x => x.ItemID == l.itemId).Sum(x => x.Quantity) ?? 0))).ToList();
            var error = CheckLines(wanted);
            if (error != null) return (error, null);
            if (cart == null)
            {
                cart = new OrderRow { Id = NewId(), ClientID = m.clientID, CreationDate = DateTime.UtcNow };
                cart.OrderNumber = "DT-" + cart.Id.ToString("D6");
                Data.Orders.Add(cart);
            }
            if (m.paymentMethod.HasValue && m.paymentMethod > 0) cart.PaymentMethod = m.paymentMethod;
            foreach (var (itemId, qty) in lines)
            {
                var line = cart.Lines.FirstOrDefault(x => x.ItemID == itemId);
                if (line == null) cart.Lines.Add(new LineRow { Id = NewId(), ItemID = itemId, Quantity = qty, Price = Item(itemId).Price });
                else line.Quantity += qty;
            }
            cart.LastUpdatedDate = DateTime.UtcNow;
            return (null, cart);
        });

        /// <summary>
        /// The app sends the whole cart: its lines (quantities, new lines, lines left out are removed), the
        /// client voucher and, at checkout, the status (1 Submitted or 6 Request) and payment method.
        /// </summary>
        public (string error, OrderRow order) UpdateOrder(OrderModel m) => Locked<(string, OrderRow)>(() =>
        {
            var o = m?.id is int id ? Order(id) : null;
            if (o == null) return ("The order was not found.", null);
            if (o.ClientID != m.clientID) return ("This order belongs to another account.", null);
            if (o.OrderStatus != 0) return ("This order has already been submitted and can no longer be changed.", null);
            if (m.orderStatus != 0 && m.orderStatus != 1 && m.orderStatus != 6) return ("Only the shop can set this order status.", null);
            List<(int itemId, double qty)> lines = m.orderItems == null ? o.Lines.Select(l => (l.ItemID, l.Quantity)).ToList() : Merge(m.orderItems);
            var error = CheckLines(lines);
            if (error != null) return (error, null);
            ClientVoucherRow grant = null;
            if (m.clientVoucherID is int gid && gid > 0)
            {
                grant = Data.ClientVouchers.FirstOrDefault(g => g.Id == gid);
                if (grant == null || grant.ClientID != o.ClientID) return ("The voucher was not found.", null);
                if (!GrantUsable(grant)) return ("This voucher has been used or has expired.", null);
                if (Data.Orders.Any(x => x != o && x.OrderStatus == 0 && x.ClientVoucherID == gid)) return ("This voucher is already applied to another order.", null);
            }
            if (m.orderStatus != 0 && lines.Count == 0) return ("The cart is empty.", null);

            o.Lines = lines.Select(l => o.Lines.FirstOrDefault(x => x.ItemID == l.itemId) is { } old
                ? new LineRow { Id = old.Id, ItemID = l.itemId, Quantity = l.qty, Price = Item(l.itemId).Price }
                : new LineRow { Id = NewId(), ItemID = l.itemId, Quantity = l.qty, Price = Item(l.itemId).Price }).ToList();
            o.ClientVoucherID = grant?.Id;
            if (m.paymentMethod.HasValue && m.paymentMethod > 0) o.PaymentMethod = m.paymentMethod;
            if (m.bankTransferFile != null) o.BankTransferFile = m.bankTransferFile;
            if (m.aramexNumber != null) o.AramexNumber = m.aramexNumber;
            o.LastUpdatedDate = DateTime.UtcNow;
            if (m.orderStatus != 0)
            {
                var t = Totals(o);
                if (t.ShippingError != null) return (t.ShippingError, null);
                o.OrderStatus = m.orderStatus;
                if (grant != null) grant.IsUsed = true;
                foreach (var l in o.Lines) Item(l.ItemID).StockCount -= l.Quantity;
            }
            return (null, o);
        });

        public string DeleteOrderItem(int lineId) => Locked(() =>
        {
            var o = Data.Orders.FirstOrDefault(x => x.Lines.Any(l => l.Id == lineId));
            if (o == null) return "The cart item was not found.";
            if (o.OrderStatus != 0) return "This order has already been submitted and can no longer be changed.";
            o.Lines.RemoveAll(l => l.Id == lineId); o.LastUpdatedDate = DateTime.UtcNow;
            return null;
        });

        public List<object> ClientOrders(int clientId) => Locked(() => Data.Orders.Where(o => o.ClientID == clientId).OrderByDescending(o => o.CreationDate).ThenByDescending(o => o.Id).Select(OrderOut).ToList());
        public List<object> ClientCart(int clientId) => Locked(() => OpenCart(clientId) is { } c ? new List<object> { OrderOut(c) } : new List<object>());
        public object GetOrder(int id) => Locked(() => Order(id) is { } o ? OrderOut(o) : null);
        public double? OrderWeight(int id) => Locked(() => Order(id) is { } o ? WeightOf(o) : (double?)null);
        public object OrderOutLocked(OrderRow o) => Locked(() => OrderOut(o));
        public object OrderModelOutLocked(OrderRow o) => Locked(() => OrderModelOut(o));

        // ---------------------------------------------------------------- shipping data
        public (string error, object model) AddShippingData(OrderShippingDataModel m) => Locked<(string, object)>(() =>
        {
            if (m == null) return ("The shipping data is missing.", null);
            var o = int.TryParse(m.orderID, out var oid) ? Order(oid) : null;
            if (o == null) return ("The order was not found.", null);
            if (o.OrderStatus != 0) return ("This order has already been submitted and can no longer be changed.", null);
            bool pick = m.pickFromStore == true;
            var city = City(m.cityID);
            if (string.IsNullOrWhiteSpace(m.firstName)) return ("Please enter the receiver's first name.", null);
            if (Digits(m.contactPhone).Length < 8) return ("Please enter a valid contact phone.", null);
            if (!pick && string.IsNullOrWhiteSpace(m.address)) return ("Please enter the address.", null);
            if (!pick && city == null) return ("Please choose the city.", null);
            if (city != null && m.countryID.HasValue && m.countryID != city.CountryID) return ("The city is not in the chosen country.", null);
            var s = (m.id is int sid ? Data.ShippingData.FirstOrDefault(x => x.Id == sid && x.OrderID == o.Id) : null) ?? new ShippingRow { Id = NewId() };
            Data.ShippingData.RemoveAll(x => x.OrderID == o.Id && x != s);
            if (!Data.ShippingData.Contains(s)) Data.ShippingData.Add(s);
            s.OrderID = o.Id; s.Address = m.address; s.LandMarks = m.landMarks; s.Lat = m.lat; s.Lon = m.lon; s.ContactPhone = m.contactPhone;
            s.SecondContactPhone = m.secondContactPhone; s.FirstName = m.firstName; s.LastName = m.lastName; s.ZipCode = m.zipCode;
            s.CountryPrefix = m.countryPrefix; s.CityID = city?.Id; s.CountryID = city?.CountryID ?? m.countryID; s.PickFromStore = m.pickFromStore;
            s.SetDefaultAddress = m.setDefaultAddress;
            if (m.setDefaultAddress == true)
                foreach (var other in Data.ShippingData.Where(x => x != s && Order(x.OrderID)?.ClientID == o.ClientID)) other.SetDefaultAddress = false;
            o.LastUpdatedDate = DateTime.UtcNow;
            return (null, ShippingModelOut(s));
        });

        public List<object> DefaultShippingData(int clientId) => Locked(() => Data.ShippingData
            .Where(s => s.SetDefaultAddress == true && Order(s.OrderID)?.ClientID == clientId).OrderByDescending(s => s.Id).Take(1).Select(ShippingOut).ToList());

        // ---------------------------------------------------------------- vouchers and points
        public List<object> ValidVouchers() => Locked(() => Data.Vouchers.Where(v => !v.ByAnotherSupplier && v.Points > 0 && VoucherValid(v)).Select(VoucherOut).ToList());
        public List<object> ClientVouchers(int clientId) => Locked(() => Data.ClientVouchers.Where(g => g.ClientID == clientId && GrantUsable(g)).Select(ClientVoucherOut).ToList());

        public (string error, object model) ValidatePromo(int clientId, string code) => Locked<(string, object)>(() =>
        {
            if (Client(clientId) is not { IsActive: true }) return ("Please log in to use a promo code.", null);
            var v = string.IsNullOrWhiteSpace(code) ? null : Data.Vouchers.FirstOrDefault(x => x.PromoCode != null && string.Equals(x.PromoCode, code.Trim(), StringComparison.OrdinalIgnoreCase));
            if (v == null) return ("This promo code is not valid.", null);
            if (!VoucherValid(v)) return ("This promo code has expired.", null);
            var mine = Data.ClientVouchers.Where(g => g.ClientID == clientId && g.VoucherID == v.Id).ToList();
            if (mine.FirstOrDefault(GrantUsable) is { } open) return (null, ClientVoucherOut(open));
            if (mine.Any(g => g.IsUsed)) return ("You have already used this promo code.", null);
            var grant = new ClientVoucherRow { Id = NewId(), ClientID = clientId, VoucherID = v.Id, ValidTill = v.ValidTo ?? DateTime.UtcNow.AddMonths(Math.Max(1, v.ValidDurationByMonth)) };
            Data.ClientVouchers.Add(grant);
            return (null, ClientVoucherOut(grant));
        });

        /// <summary>Releases a promo-code grant: it is taken off any open cart and removed from the client's vouchers.</summary>
        public (string error, object model) RemovePromo(int grantId) => Locked<(string, object)>(() =>
        {
            var g = Data.ClientVouchers.FirstOrDefault(x => x.Id == grantId);
            if (g == null) return ("The voucher was not found.", null);
            if (g.IsUsed) return ("This voucher has already been used.", null);
            if (Voucher(g.VoucherID) is not { ByAnotherSupplier: true }) return ("Only promo codes can be removed; choose \"No Voucher\" instead.", null);
            foreach (var o in Data.Orders.Where(o => o.OrderStatus == 0 && o.ClientVoucherID == g.Id)) o.ClientVoucherID = null;
            Data.ClientVouchers.Remove(g);
            return (null, ClientVoucherModelOut(g));
        });

        /// <summary>Redeems a voucher with the client's points; the grant is valid for the voucher's months.</summary>
        public (string error, object model) Redeem(ClientVoucherModel m) => Locked<(string, object)>(() =>
        {
            if (m == null || Client(m.clientID) is not { IsActive: true }) return ("Please log in to redeem a voucher.", null);
            var v = Voucher(m.voucherID);
            if (v == null || !VoucherValid(v) || v.ByAnotherSupplier || v.Points <= 0) return ("This voucher cannot be redeemed.", null);
            var points = PointsOf(m.clientID);
            if (points < v.Points) return ($"You need {v.Points} points to redeem this voucher; you have {points}.", null);
            var grant = new ClientVoucherRow { Id = NewId(), ClientID = m.clientID, VoucherID = v.Id, ValidTill = DateTime.UtcNow.Date.AddMonths(Math.Max(1, v.ValidDurationByMonth)) };
            if (v.ValidTo.HasValue && v.ValidTo < grant.ValidTill) grant.ValidTill = v.ValidTo;
            Data.ClientVouchers.Add(grant);
            Data.ClientPoints.Add(new ClientPointRow { Id = NewId(), ClientID = m.clientID, Points = -v.Points, Reason = "Redeemed voucher " + v.Id, Date = DateTime.UtcNow });
            return (null, ClientVoucherModelOut(grant));
        });

        /// <summary>An invoice's QR code earns its points once, for the first client who scans it.</summary>
        public string ClaimInvoice(QrCodeModel m) => Locked(() =>
        {
            if (m == null || Client(m.clientID) is not { IsActive: true }) return "Please log in to collect points.";
            var inv = Data.Invoices.FirstOrDefault(i => string.Equals(i.QRCode, m.QRCode?.Trim(), StringComparison.Ordinal));
            if (inv == null) return "This QR code is not a valid invoice.";
            if (inv.ClaimedBy != null) return "The points of this invoice have already been collected.";
            inv.ClaimedBy = m.clientID;
            Data.ClientPoints.Add(new ClientPointRow { Id = NewId(), ClientID = m.clientID, Points = inv.Points, Reason = "Invoice " + inv.QRCode, Date = DateTime.UtcNow });
            return null;
        });

        // ---------------------------------------------------------------- messages and payments
        public void Keep(ShopMessage m) { lock (gate) Messages.Add(m); }

        public (string error, PaymentRow pay) NewPayment(string gateway, int orderId, double? amount, string currency) => Locked<(string, PaymentRow)>(() =>
        {
            var o = Order(orderId);
            if (o == null) return ("The order was not found.", null);
            var due = Totals(o).Paid;
            var p = new PaymentRow { Id = NewId(), OrderID = o.Id, Gateway = gateway, Amount = amount ?? due, Currency = currency ?? Data.Currency };
            Payments.Add(p);
            return (null, p);
        });
        public PaymentRow Payment(int id) => Locked(() => Payments.FirstOrDefault(p => p.Id == id));
        public OrderRow FindOrder(int id) => Locked(() => Order(id));
    }
}

namespace ShopServer.Requests
{
    // ---- request bodies (names as the app's classes; read case-insensitively) ----
    public class Params<T> { public T @params { get; set; } }
    public class ClientModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string phone { get; set; }
        public string birthDate { get; set; }
        public string password { get; set; }
        public string imageName { get; set; }
        public string address { get; set; }
        public string faceBookID { get; set; }
        public JsonElement? gender { get; set; }
        public string verificationCode { get; set; }
        public string forgetPasswordCode { get; set; }
        public int? cityID { get; set; }
        public string invitationCode { get; set; }
        public bool? isCorporate { get; set; }
        public string companyName { get; set; }
        public int? companyCategoryId { get; set; }
        public int? noOfEmployees { get; set; }
        public int? clientTitle { get; set; }
        public int? socialMedia { get; set; }
    }
    public class ClientLoginModel { public string mobile { get; set; } public string password { get; set; } }
    public class ChangePasswordModel { public int clientId { get; set; } public string oldPassword { get; set; } public string newPassword { get; set; } }
    public class ClientFavoriteModel { public int id { get; set; } public int clientID { get; set; } public int itemID { get; set; } }
    public class ContactUsModel { public string senderName { get; set; } public string senderEmail { get; set; } public string subject { get; set; } public string message { get; set; } }
    public class PriceMatchModel { public string url { get; set; } public string comment { get; set; } }
    public class ItemRateModel { public int rate { get; set; } public string title { get; set; } public string description { get; set; } public int clientID { get; set; } public int itemID { get; set; } public int? id { get; set; } }
    public class SpecsValue { public int key { get; set; } public string value { get; set; } }
    public class FilterDTO
    {
        public List<int> categories { get; set; }
        public List<int> brands { get; set; }
        public List<SpecsValue> specs { get; set; }
        public string searchText { get; set; }
        public int categoryID { get; set; }
        public int page { get; set; }
        public int rowperpage { get; set; }
    }
    public class OrderItemModel { public int orderID { get; set; } public int itemID { get; set; } public double? itemPrice { get; set; } public double quantity { get; set; } public int? id { get; set; } }
    public class OrderModel
    {
        public int? id { get; set; }
        public int clientID { get; set; }
        public int? clientVoucherID { get; set; }
        public int? paymentMethod { get; set; }
        public string bankTransferFile { get; set; }
        public int orderStatus { get; set; }
        public List<OrderItemModel> orderItems { get; set; }
        public string aramexNumber { get; set; }
    }
    public class OrderShippingDataModel
    {
        public string orderID { get; set; }
        public string address { get; set; }
        public string landMarks { get; set; }
        public string lat { get; set; }
        public string lon { get; set; }
        public string contactPhone { get; set; }
        public string secondContactPhone { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string zipCode { get; set; }
        public string countryPrefix { get; set; }
        public int? cityID { get; set; }
        public int? countryID { get; set; }
        public bool? setDefaultAddress { get; set; }
        public bool? pickFromStore { get; set; }
        public int? id { get; set; }
    }
    public class QrCodeModel { public string QRCode { get; set; } public int clientID { get; set; } }
    public class ClientVoucherModel { public int? id { get; set; } public int clientID { get; set; } public int voucherID { get; set; } public DateTime validTill { get; set; } public bool isUsed { get; set; } }
    public class RateAddress { public string city { get; set; } public string countryCode { get; set; } }
    public class RateWeight { public string unit { get; set; } public double value { get; set; } }
    public class RateShipment { public RateWeight actualWeight { get; set; } public int numberOfPieces { get; set; } }
    public class RateBodyModel
    {
        public RateAddress destinationAddress { get; set; }
        public RateAddress originAddress { get; set; }
        public string preferredCurrencyCode { get; set; }
        public RateShipment shipmentDetails { get; set; }
        public JsonElement? transaction { get; set; }
    }
}
