/*
 * An integer iId plus five nullable strings: the same members UserDto declares, in a different
 * order.
 */
namespace DrareNia.Models
{
    public class UserCreateResultDto
    {
        public int iId { get; set; }
        public string? vNombre { get; set; }
        public string? vUser { get; set; }
        public string? vClave { get; set; }
        public string? vEmail { get; set; }
        public string? vTelefono { get; set; }
    }
}
