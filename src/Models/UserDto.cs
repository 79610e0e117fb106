/*
 * An integer iId plus five nullable strings; unset members stay 0 and null.
 */
namespace DrareNia.Models
{
    public class UserDto
    {
        public int iId { get; set; }
        public string? vNombre { get; set; }
        public string? vUser { get; set; }
        public string? vEmail { get; set; }
        public string? vClave { get; set; }
        public string? vTelefono { get; set; }
    }
}
