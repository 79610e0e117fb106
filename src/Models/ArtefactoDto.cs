/*
 * One appliance entry: id, appliance name and a double-valued power reading.
 */
namespace DrareNia.Models
{
    public class ArtefactoDto
    {
        public int iId { get; set; }
        public string vAparato { get; set; }
        public double dPotenciaW { get; set; }
    }
}
