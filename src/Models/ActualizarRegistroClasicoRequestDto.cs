/*
 * Carries an account id, DNI number, password and the supply numbers sent to update a classic
 * registration.
 */
namespace DrareNia.Models
{
    public class ActualizarRegistroClasicoRequestDto
    {
        public int id { get; set; }
        public string nroDni { get; set; }
        public string clave { get; set; }
        public List<SuministroRequestDto> suministros { get; set; }
    }

    public class SuministroRequestDto
    {
        public string nroSuministro { get; set; }
    }
}
