/*
 * Flat set of configurable strings: endpoint URLs for auth, supply lookup, receipt download,
 * client lookup and enrollment, supply operations, payments, payment-gateway security,
 * authorization and transaction checks, app version and store links, plus a support email and
 * gateway credentials.
 */
namespace DrareNia.Models
{
    public class ConfiguracionModel
    {
        /// <summary>
        /// No property has a default, so any value not bound from configuration stays null.
        /// </summary>
        public string urlBaseAuth { get; set; }
        public string urlApiLoginWSBanca { get; set; }
        public string urlApiConsultaSuministro { get; set; }
        public string urlDownloadReciboActual { get; set; }
        public string urlValidarNroSuministro { get; set; }
        public string urlClientesConsultaRuc { get; set; }
        public string urlClientesConsultaDni { get; set; }
        public string urlClientesAfiliar { get; set; }
        public string urlClientesVolverAfiliar { get; set; }
        public string urlOperacionSuministro { get; set; }
        public string urlApiPago { get; set; }
        public string emailSoporte { get; set; }
        public string visaApiSecurityUrl { get; set; }
        public string visaApiAuthorizationUrl { get; set; }
        public string visaApiCheckTransactionUrl { get; set; }
        public string visaUsername { get; set; }
        public string visaPassword { get; set; }
        public string urlVersionApp { get; set; }
        public string urlPlayStore { get; set; }
        public string urlAppStore { get; set; }
        public string urlApiMiDordelixFS { get; set; }
    }
}
