/*
 * One payment record for a contract: month paid, payment timestamp text, amount and payment
 * center.
 */
namespace DrareNia.Models
{
    public class HistorialPagoDto
    {
        public string MesCanc { get; set; }
        public string sFechaPago { get; set; }
        public float Importe { get; set; }
        public string CentroPago { get; set; }
        public long CONTRATO { get; set; }
        /// <summary>
        /// SuministrosService.GetHistorialPagos overwrites sFecha and sHora by splitting
        /// sFechaPago.
        /// </summary>
        public string sFecha { get; set; }
        public string sHora { get; set; }
    }
}
