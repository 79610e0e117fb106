/*
 * Minimal response carrying only a success flag.
 */
namespace DrareNia.Models
{
    public class GenericResponse
    {
        public bool success { get; set; }
    }
}
