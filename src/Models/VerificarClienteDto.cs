/*
 * Holds a single integer Resultado, which is 0 until set.
 */
namespace DrareNia.Models
{
    public class VerificarClienteDto
    {
        public int Resultado { get; set; }
    }
}
