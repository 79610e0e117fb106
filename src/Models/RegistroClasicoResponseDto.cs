/*
 * The new registration's id plus a success flag.
 */
namespace DrareNia.Models
{
    public class RegistroClasicoResponseDto
    {
        public int id { get; set; }
        public bool success { get; set; }
    }
}
