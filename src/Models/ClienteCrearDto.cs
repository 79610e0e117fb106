/*
 * Request body that ClientesService.AfiliarCliente serializes as JSON to enroll a client, with
 * person or company data, contact details, the supply number and message fields.
 */
namespace DrareNia.Models
{
    public class ClienteCrearDto
    {
        public string? nombreCompleto { get; set; }
        public string? apellidoPaterno { get; set; }
        public string? apellidoMaterno { get; set; }
        public int tipoDocumento { get; set; }
        public string? nroDocumento { get; set; }
        public string? relacionTitular { get; set; }
        public string? razonSocial { get; set; }
        public string? representante { get; set; }
        public string? nroDocumentoRepresentante { get; set; }
        public string? correo { get; set; }
        public string? celular { get; set; }
        /// <summary>
        /// Unlike the string document fields, the supply number is a long, so it serializes as a
        /// JSON number.
        /// </summary>
        public long nroSuministro { get; set; }
        public string? para { get; set; }
        public string? asunto { get; set; }
    }
}
