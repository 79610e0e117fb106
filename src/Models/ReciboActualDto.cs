/*
 * Current bill of a supply: holder name and address, tariff, billed month, the month's amount,
 * prior debt, total, paid and balance, plus due, issue, cut and reading dates.
 */
namespace DrareNia.Models
{
    public class ReciboActualDto
    {
        public long Suministro { get; set; }
        /// <summary>
        /// NOMBRES and DIRECCION are trimmed by SuministrosService.GetReciboActual after loading.
        /// </summary>
        public string NOMBRES { get; set; }
        public string DIRECCION { get; set; }
        public string TARIFA { get; set; }
        public string MesFact { get; set; }
        public float FacturacionMes { get; set; }
        public float DeudaAnterior { get; set; }
        public float Total { get; set; }
        public float MontoPagado { get; set; }
        public float SaldoTotal { get; set; }
        public string FechaVencimiento { get; set; }
        public string FechaEmision { get; set; }
        public int MesDeuda { get; set; }
        public string FechaCorte { get; set; }
        public string FechaLectura { get; set; }
        public string FechaLecturaAnterior { get; set; }
        /// <summary>
        /// The s-prefixed fields repeat the five dates above as separate strings; nothing in this
        /// class keeps the two sets in step.
        /// </summary>
        public string sFechaVencimiento { get; set; }
        public string sFechaEmision { get; set; }
        public string sFechaCorte { get; set; }
        public string sFechaLectura { get; set; }
        public string sFechaLecturaAnterior { get; set; }
    }
}
