/*
 * Email and password pair sent to log in.
 */
namespace DrareNia.Models
{   
    public class LoginRequestDto
    {
        public string correo { get; set; }
        public string clave { get; set; }
    }
}
