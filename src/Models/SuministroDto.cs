namespace DrareNia.Models
{
    /// <summary>
    /// Supply record. IdSector, DescripcionSector, DNI and Telefono are typed as object, so they
    /// accept any JSON shape for those fields.
    /// </summary>
    public class SuministroDto
    {
        public string IdSucursal { get; set; }
        public string DescripcionSucursal { get; set; }
        public object IdSector { get; set; } = null!;
        public object DescripcionSector { get; set; } = null!;
        public string IdRuta { get; set; }
        public string CodigoRuta { get; set; }
        /// <summary>
        /// CONTRATO and Resultado are numbers, so the JSON for these must be a number, not a quoted
        /// string.
        /// </summary>
        public long CONTRATO { get; set; }
        public string NOMBRES { get; set; }
        public string EMAIL { get; set; }
        public string DIRECCION { get; set; }
        public object DNI { get; set; } = null!;
        public object Telefono { get; set; } = null!;
        public int Resultado { get; set; }
    }
}
