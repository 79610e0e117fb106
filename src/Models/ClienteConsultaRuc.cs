/*
 * Result of a RUC lookup: a status flag, a text message, and a value holding business name and
 * taxpayer type.
 */
namespace DrareNia.Models
{
    public class ClienteConsultaRuc
    {
        public bool status { get; set; }
        public ValueConsultaRuc value { get; set; }
        public string msg { get; set; }
    }

    public class ValueConsultaRuc
    {
        public string razonSocial { get; set; }
        public string tipoContribuyente { get; set; }
    }
}
