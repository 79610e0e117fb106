/*
 * Holds only the success flag returned after updating a classic registration.
 */
namespace DrareNia.Models
{
    public class ActualizarRegistroClasicoResponseDto
    {
        public bool success { get; set; }
    }
}
