/*
 * A site page entry with page id and name, as listed by AgentesService.GetSedes.
 */
namespace DrareNia.Models
{
    public class SedeDto
    {
        public int Pag_idPagina { get; set; }
        public string Pag_Nombre { get; set; }
    }
}
