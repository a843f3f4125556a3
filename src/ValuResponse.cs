/*
 * A payment request with reference, amount and currency, and its reply with result and response
 * codes, invoice and transaction ids, and a Payment_url.
 */
namespace draritra
{
    public class ValuResponse
    {
        public string Result { get; set; }
        public string Response_code { get; set; }
        public string Pt_invoice_id { get; set; }
        /// <summary>
        /// Amount is a string, not a number, in both classes.
        /// </summary>
        public string Amount { get; set; }
        public string Currency { get; set; }
        public string Reference_no { get; set; }
        public string Transaction_id { get; set; }
        public string Payment_url { get; set; }
        /// <summary>
        /// The only int in the reply; the other fields are strings.
        /// </summary>
        public int P_id { get; set; }
    }
    /// <summary>
    /// Asks the Valu gateway for a pay page for one order.
    /// </summary>
    public class ValuRequest
    {
        public string Reference_no { get; set; }
        public string Amount { get; set; }
        public string Currency { get; set; }
    }
}
