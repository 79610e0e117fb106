// Part of the server stand-in (stand-in for the company's web services): the data the services
// answer from, read from data.json and kept in memory for the server's life, so accounts,
// changed PINs, enrolments and payments show in later calls.
using System.Globalization;
using System.Text.Json;

namespace DrareNia.Server;

public sealed class CompanyData
{
    public VersionInfo version { get; set; }
    public CardPaymentAccount cardPayment { get; set; }
    public List<Usuario> usuarios { get; set; }
    public List<Suministro> suministros { get; set; }
    public List<Persona> personas { get; set; }
    public List<Empresa> empresas { get; set; }
    public List<Afiliacion> afiliaciones { get; set; }
    public List<JsonElement> sedes { get; set; }
    public List<JsonElement> agentes { get; set; }
    public List<JsonElement> fonos { get; set; }
    public List<JsonElement> artefactos { get; set; }
    public List<Orden> ordenes { get; set; } = new();

    public static CompanyData Load(string path) => JsonSerializer.Deserialize<CompanyData>(File.ReadAllText(path));

    public Suministro Suministro(string contrato) => suministros.FirstOrDefault(s => s.CONTRATO.ToString() == contrato?.Trim());
}

public sealed class VersionInfo
{
    public string version { get; set; }
    public string url { get; set; }
    public string bloqueo { get; set; }
    public string msjbloqueo { get; set; }
}

public sealed class CardPaymentAccount
{
    public string username { get; set; }
    public string password { get; set; }
    public string merchantId { get; set; }
}

public sealed class Usuario
{
    public int iId { get; set; }
    public string vNombre { get; set; }
    public string vUser { get; set; }
    public string vEmail { get; set; }
    public string vClave { get; set; }
    public string vTelefono { get; set; }
}

public sealed class Suministro
{
    public long CONTRATO { get; set; }
    public string dni { get; set; }
    public string NOMBRES { get; set; }
    public string EMAIL { get; set; }
    public string DIRECCION { get; set; }
    public string telefono { get; set; }
    public string tarifa { get; set; }
    public string sucursal { get; set; }
    public string descripcionSucursal { get; set; }
    public string ruta { get; set; }
    public List<Recibo> recibos { get; set; }
}

/// <summary>One month's bill; mesesAtras counts back from the current month, so the data stays current.</summary>
public sealed class Recibo
{
    public int mesesAtras { get; set; }
    public double kwh { get; set; }
    public decimal importe { get; set; }
    /// <summary>"dd/{mes} HH:mm" once paid, {mes} standing for the bill's month.</summary>
    public string pagado { get; set; }
    public string centroPago { get; set; }

    public DateTime Mes => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-mesesAtras);
    public string Periodo => Mes.ToString("yyyyMM", CultureInfo.InvariantCulture);
    public bool Pagado => pagado != null;
    public string FechaPago => pagado?.Replace("{mes}", Mes.ToString("MM/yyyy", CultureInfo.InvariantCulture));
}

public sealed class Persona
{
    public string dni { get; set; }
    public string nombres { get; set; }
    public string primerApellido { get; set; }
    public string segundoApellido { get; set; }
    public string direccion { get; set; }
}

public sealed class Empresa
{
    public string ruc { get; set; }
    public string razonSocial { get; set; }
    public string tipoContribuyente { get; set; }
}

public sealed class Afiliacion
{
    public int id { get; set; }
    public string documento { get; set; }
    public long contrato { get; set; }
    public bool activa { get; set; }
}

public sealed class Orden
{
    public int IdOrdenPago { get; set; }
    public string NroOrden { get; set; }
    public long Suministro { get; set; }
    public decimal Importe { get; set; }
}
