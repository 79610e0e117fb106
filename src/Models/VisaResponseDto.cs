using System.Globalization;

namespace DrareNia.Models
{
    /// <summary>
    /// Approved card-payment authorization. nroSuministro is not sent by the service; the app sets
    /// it before showing the receipt.
    /// </summary>
    public class VisaResponseDto
    {
        public Order order { get; set; }
        public Fulfillment fulfillment { get; set; }
        public DataMap dataMap { get; set; }
        public string nroSuministro { get; set; }
    }

    public class Order
    {
        public string transactionId { get; set; }
        public string purchaseNumber { get; set; }
        public decimal amount { get; set; }
        public string currency { get; set; }
        public string authorizationCode { get; set; }
    }

    public class Fulfillment
    {
        public string merchantId { get; set; }
    }

    public class DataMap
    {
        public string CARD { get; set; }
        public string NRO_CUOTA { get; set; }
        /// <summary>
        /// Transaction time as yyMMddHHmmss.
        /// </summary>
        public string TRANSACTION_DATE { get; set; }
        /// <summary>
        /// TRANSACTION_DATE as dd/MM/yyyy HH:mm:ss; empty when it is missing or not in that form.
        /// </summary>
        public string FECHA_FORMAT =>
            DateTime.TryParseExact(TRANSACTION_DATE, "yyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var fecha)
                ? fecha.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)
                : string.Empty;
    }

    /// <summary>
    /// Details of a denied authorization; ACTION_CODE is the code ErrorNiubizHelper explains.
    /// </summary>
    public class Data
    {
        public string ACTION_CODE { get; set; }
    }
}
