/*
 * Email, password and registration type sent to create a classic registration.
 */
namespace DrareNia.Models
{
    public class RegistroClasicoRequestDto
    {
        public string correo { get; set; }
        public string clave { get; set; }
        public int tipoRegistro { get; set; }
    }
}
