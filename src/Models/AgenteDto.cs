/*
 * Describes one agent location: ids, name, address, description, featured image, latitude and
 * longitude kept as strings, and an active flag.
 */
namespace DrareNia.Models
{
    public class AgenteDto
    {
        public int idAgUbic { get; set; }
        public int? idPagina { get; set; }
        /// <summary>
        /// AgentesService.GetAgentes upper-cases the first character of this name after loading.
        /// </summary>
        public string Nombre { get; set; }
        public string Direccion { get; set; }
        public string Descripcion { get; set; }
        public string ImgDestacada { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public bool Estado { get; set; }
        public int? idAgUbicPrincipal { get; set; }
    }
}
