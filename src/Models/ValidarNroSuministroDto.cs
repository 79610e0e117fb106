/*
 * Holds a status flag, a message, and a nested value whose nroSuministro is stored as an int
 * rather than a string.
 */
namespace DrareNia.Models
{
    public class ValidarNroSuministroDto
    {
        public bool status { get; set; }
        public ValueValidarNroSuministro value { get; set; }
        public string msg { get; set; }
    }

    public class ValueValidarNroSuministro
    {
        public int nroSuministro { get; set; }
    }
}
