/*
 * Result of a payment request: LOTE and TALON numbers, an operation number, an error text, and a
 * nested RESPUESTA holding a code and a message.
 */
using System.Security.Principal;

namespace DrareNia.Models
{
    public class RealizarPagoDto
    {

        public int LOTE { get; set; }

        public int TALON { get; set; }

        public string NROOPERACION { get; set; }

        public string serror { get; set; }

        public RESPUESTA_REALIZAR_PAGO RESPUESTA { get; set; }

    }

    public class RESPUESTA_REALIZAR_PAGO
    {

        public string Codigo { get; set; }
        public string Mensaje { get; set; }

    }
}
