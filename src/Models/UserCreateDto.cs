/*
 * Carries four unvalidated string fields, none initialized, so each starts as null.
 */
namespace DrareNia.Models
{
    public class UserCreateDto
    {
        public string nombre { get; set; }
        public string usuario { get; set; }
        public string telefono { get; set; }
        public string clave { get; set; }
    }
}
