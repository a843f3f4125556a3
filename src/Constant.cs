using System.Collections.Generic;

namespace draritra
{
    public class Constant
    {
        public const string ServiceUri = "https://service.example";
        public const string OdoServiceUri = "https://erp.example";
        public const string UploadBankTransferImage = "https://service.example/api/Common/UploadImages/BankTransferImages";
        /// <summary>
        /// Static and mutable, so any change made at runtime is seen by every reader.
        /// </summary>
        public static List<int> unAvilableBrand = new List<int> { 118, 151, 165, 166, 167, 169, 170, 171, 172, 173, 174, 175 };

        /// <summary>
        /// The shop server's address: the SHOP_SERVICE_URL setting where given, else the address the caller names.
        /// </summary>
        public static string ShopService(string namedAddress)
        {
            return System.Environment.GetEnvironmentVariable("SHOP_SERVICE_URL") ?? namedAddress;
        }
    }
}
