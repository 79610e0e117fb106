/*
 * Logged-in account data: id, email, password, names, registration type, DNI and an optional list
 * of supply numbers.
 */
namespace DrareNia.Models
{
    public class LoginResponseDto
    {
        public int id { get; set; }
        public string correo { get; set; }
        public string clave { get; set; }
        public string nombres { get; set; }
        public int tipoRegistro { get; set; }
        public string nroDni { get; set; }
        /// <summary>
        /// Nullable, so check for null before iterating.
        /// </summary>
        public List<LoginSuministroDto>? suministros { get; set; }
    }

    public class LoginSuministroDto
    {
        public string nroSuministro { get; set; }
    }
}
