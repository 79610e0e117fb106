/*
 * Holds process-wide mutable static values that any code can read or overwrite, with no
 * synchronization. suministros starts as an empty list, the strings as null and the ints as 0.
 */
using DrareNia.Models;

namespace DrareNia.Helpers
{
    public static class GlobalData
    {
        public static int id { get; set; }
        public static string correo { get; set; }
        public static string clave { get; set; }
        public static string nombres { get; set; }
        public static string nroDni { get; set; }
        public static int tipoRegistro { get; set; }
        public static List<LoginSuministroDto> suministros { get; set; } = new List<LoginSuministroDto>();
    }
}
