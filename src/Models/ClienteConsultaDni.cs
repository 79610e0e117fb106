/*
 * Result of a DNI lookup: a status flag, an untyped msg, and a value holding names, both surnames
 * and the address.
 */
namespace DrareNia.Models
{
    public class ClienteConsultaDni
    {
        public bool status { get; set; }
        public ValueConsultaDni value { get; set; }
        public object msg { get; set; }
    }

    public class ValueConsultaDni
    {
        public string nombres { get; set; }
        public string primerApellido { get; set; }
        public string segundoApellido { get; set; }
        public string direccion { get; set; }
    }
}
