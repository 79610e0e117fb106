/*
 * Pairs an integer errorCode and errorMessage with a Header400, whose ecoreTransactionDate is a
 * long rather than a date type, and with a Data payload.
 */
namespace DrareNia.Models
{
    public class VisaResponse400Dto
    {
        public int errorCode { get; set; }
        public string errorMessage { get; set; }
        public Header400 header { get; set; }
        public Data data { get; set; }
    }

    public class Header400
    {
        public string ecoreTransactionUUID { get; set; }
        public long ecoreTransactionDate { get; set; }
        public int millis { get; set; }
    }
}
