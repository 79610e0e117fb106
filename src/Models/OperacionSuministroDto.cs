/*
 * A payment order for a supply: order id, order number, supply and a decimal amount.
 */
namespace DrareNia.Models
{
    public class OperacionSuministroDto
    {
        public int IdOrdenPago { get; set; }
        public string NroOrden { get; set; }
        public long Suministro { get; set; }
        public decimal Importe { get; set; }
    }
}
