/*
 * A name and description pair, both initialized to empty strings rather than null.
 */
namespace DrareNia.Models
{
    public class FonoServicioDto
    {
        public string Pag_Nombre { get; set; } = string.Empty;
        public string Pag_Descripcion { get; set; } = string.Empty;
    }
}
