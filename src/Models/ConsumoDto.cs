/*
 * One month of consumption for a contract: month label, tariff, consumption, monthly and billed
 * totals, amount paid and the payment date as text.
 */
namespace DrareNia.Models
{
    public class ConsumoDto
    {
        public string MES { get; set; }
        public string Tarifa { get; set; }
        public long CONTRATO { get; set; }
        public float consumo { get; set; }
        public float TotalMes { get; set; }
        public float TotalFac { get; set; }
        public float pagado { get; set; }
        public string sFECHPAGO { get; set; }
    }
}
