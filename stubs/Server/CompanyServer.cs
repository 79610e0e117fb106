// Stand-in for the company's web services, which cannot be had here: a small ASP.NET Core server
// on 127.0.0.1 at the addresses src/Resources/Raw/appsetting.json names, answering every call the
// app makes from data.json and keeping its changes for the server's life. The card-payment
// service's stand-in (CardPayment.cs) is served beside it.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Json;

namespace DrareNia.Server;

public static class CompanyServer
{
    public const string DefaultUrl = "http://127.0.0.1:5080";
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    private static readonly HashSet<string> Tokens = new();

    /// <summary>The server's data as it stands; the tests change it (a newer version, a block) as an operator would.</summary>
    public static CompanyData Data { get; private set; }

    public static WebApplication Build(string url = DefaultUrl, string dataFile = null)
    {
        Data = CompanyData.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        // The app reads the fields by their exact names.
        builder.Services.Configure<JsonOptions>(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();
        MapApi(app.MapGroup("/api"));
        MapBanking(app);
        MapClientes(app.MapGroup("/clientes"));
        MapPagos(app);
        CardPayment.Map(app.MapGroup("/visa"));
        app.MapGet("/app/version", () => Data.version);
        app.MapGet("/recibos/{contrato}", (string contrato) => Lock(() =>
        {
            var s = Data.Suministro(contrato);
            if (s == null) return Results.NotFound();
            var r = s.recibos.OrderBy(x => x.Mes).Last();
            return Results.Text($"RECIBO {s.CONTRATO}\n{s.NOMBRES.Trim()}\n{s.DIRECCION.Trim()}\nPeriodo {r.Periodo}\nConsumo {r.kwh.ToString("F1", Invariant)} kWh\nTotal S/. {r.importe.ToString("F2", Invariant)}\n", "text/plain");
        }));
        return app;
    }

    private static T Lock<T>(Func<T> read)
    {
        lock (Data) return read();
    }

    private static void MapApi(RouteGroupBuilder api)
    {
        api.MapGet("/ListarPagina", (int opcion) => opcion switch
        {
            7 => Results.Json(Data.sedes),
            9 => Results.Json(Data.fonos),
            _ => Results.Json(Array.Empty<object>())
        });
        api.MapGet("/ListarAgentes", () => Data.agentes);
        api.MapGet("/ListarArtefactos", () => Data.artefactos);
        api.MapGet("/ObtenerCliente", (string dni) => Lock(() => Data.suministros.Where(s => s.dni == dni).Select(s => new
        {
            IdSucursal = s.sucursal, DescripcionSucursal = s.descripcionSucursal, IdSector = (object)null, DescripcionSector = (object)null,
            IdRuta = s.ruta, CodigoRuta = s.ruta, s.CONTRATO, s.NOMBRES, s.EMAIL, s.DIRECCION, DNI = s.dni, Telefono = s.telefono, Resultado = 1
        }).ToList()));
        api.MapGet("/ListarPagos", (string contrato) => Lock(() => (Data.Suministro(contrato)?.recibos ?? new()).Where(r => r.Pagado)
            .OrderByDescending(r => r.Mes).Select(r => new
            {
                MesCanc = r.Periodo, sFechaPago = r.FechaPago, Importe = r.importe, CentroPago = r.centroPago, CONTRATO = long.Parse(contrato)
            }).ToList()));
        api.MapGet("/ListarConsumo", (string contrato) => Lock(() => (Data.Suministro(contrato)?.recibos ?? new()).OrderByDescending(r => r.Mes)
            .Select(r => new
            {
                MES = r.Periodo, Tarifa = Data.Suministro(contrato).tarifa, CONTRATO = long.Parse(contrato), consumo = r.kwh,
                TotalMes = r.importe, TotalFac = r.importe, pagado = r.Pagado ? r.importe : 0, sFECHPAGO = r.FechaPago ?? ""
            }).ToList()));
        api.MapGet("/ReciboActual", (string contrato) => Lock(() =>
        {
            var s = Data.Suministro(contrato);
            if (s == null) return Results.Json(Array.Empty<object>());
            // Oldest first: the last bill is the current one; each carries the debt left before it.
            decimal deudaAnterior = 0;
            var recibos = new List<object>();
            foreach (var r in s.recibos.OrderBy(x => x.Mes))
            {
                decimal total = deudaAnterior + r.importe, pagado = s.recibos.Where(x => x.Mes <= r.Mes && x.Pagado).Sum(x => x.importe);
                decimal saldo = s.recibos.Where(x => x.Mes <= r.Mes && !x.Pagado).Sum(x => x.importe);
                recibos.Add(new
                {
                    Suministro = s.CONTRATO, s.NOMBRES, s.DIRECCION, TARIFA = s.tarifa, MesFact = r.Mes.ToString("MM/yyyy", Invariant),
                    FacturacionMes = r.importe, DeudaAnterior = deudaAnterior, Total = total, MontoPagado = r.Pagado ? r.importe : 0, SaldoTotal = saldo,
                    FechaVencimiento = Date(r.Mes.AddDays(19)), FechaEmision = Date(r.Mes.AddDays(2)), MesDeuda = s.recibos.Count(x => x.Mes <= r.Mes && !x.Pagado),
                    FechaCorte = Date(r.Mes.AddDays(27)), FechaLectura = Date(r.Mes), FechaLecturaAnterior = Date(r.Mes.AddMonths(-1)),
                    sFechaVencimiento = Short(r.Mes.AddDays(19)), sFechaEmision = Short(r.Mes.AddDays(2)), sFechaCorte = Short(r.Mes.AddDays(27)),
                    sFechaLectura = Short(r.Mes), sFechaLecturaAnterior = Short(r.Mes.AddMonths(-1))
                });
                deudaAnterior = saldo;
            }
            return Results.Json(recibos);
        }));
        api.MapGet("/VerificarCliente", (string dni, string telefono) => Lock(() =>
            new { Resultado = Data.Suministro(telefono)?.dni == dni ? 1 : 0 }));
        api.MapPost("/LoginUsuario", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var user = Lock(() => Data.usuarios.FirstOrDefault(u => u.vUser == form["usuario"] && u.vClave == form["clave"]));
            return user == null ? Results.Unauthorized() : Results.Json(user);
        });
        api.MapPost("/RegistrarUsuario", (JsonObject body) => Lock(() =>
        {
            string usuario = (string)body["usuario"];
            if (Data.usuarios.Any(u => u.vUser == usuario))
                return new[] { new { iId = 0, vNombre = "1" } };
            int id = Data.usuarios.Max(u => u.iId) + 1;
            Data.usuarios.Add(new Usuario
            {
                iId = id, vNombre = (string)body["nombre"], vUser = usuario, vClave = (string)body["clave"],
                vEmail = Data.Suministro((string)body["telefono"])?.EMAIL?.Trim(), vTelefono = Data.Suministro((string)body["telefono"])?.telefono
            });
            return new[] { new { iId = id, vNombre = "0" } };
        }));
        api.MapPost("/ActualizarUsuario", (JsonObject body) => Lock(() =>
        {
            var user = Data.usuarios.FirstOrDefault(u => u.iId.ToString() == (string)body["Dni"]);
            if (user == null) return Results.NotFound();
            user.vEmail = (string)body["Email"];
            user.vTelefono = (string)body["Telefono"];
            user.vClave = (string)body["Contrasena"];
            return Results.Ok();
        }));
    }

    private static string Date(DateTime d) => d.ToString("yyyy-MM-ddT00:00:00", Invariant);
    private static string Short(DateTime d) => d.ToString("dd/MM/yyyy", Invariant);

    // The banking web service: a token for the API key, then the supply's debt by periods.
    private static void MapBanking(WebApplication app)
    {
        app.MapPost("/wsbanca/login", (HttpRequest request) =>
        {
            if (!request.Headers.ContainsKey("x-api-key")) return Results.Unauthorized();
            string token = Guid.NewGuid().ToString("N");
            lock (Tokens) Tokens.Add(token);
            return Results.Json(token);
        });
        app.MapGet("/wsbanca/suministro/{numero}", (string numero, HttpRequest request) =>
        {
            lock (Tokens)
                if (!Tokens.Contains(request.Headers.Authorization.ToString())) return Results.Unauthorized();
            return Lock(() =>
            {
                var s = Data.Suministro(numero);
                if (s == null) return Results.Json(new { SUMINISTRO = numero, RESPUESTA = new { Codigo = "0002", Mensaje = "Suministro no existe" } });
                var deudas = s.recibos.Where(r => !r.Pagado).OrderBy(r => r.Mes).ToList();
                if (deudas.Count == 0) return Results.Json(new { SUMINISTRO = numero, NOMBRES = s.NOMBRES, RESPUESTA = new { Codigo = "0001", Mensaje = "Suministro sin deuda" } });
                var actual = deudas.Last();
                string total = deudas.Sum(r => r.importe).ToString("F2", Invariant);
                return Results.Json(new
                {
                    SUMINISTRO = s.CONTRATO.ToString(), s.NOMBRES, DIRECCION = s.DIRECCION.Trim(), PAGADO = "0", MESULT = actual.Periodo,
                    TOTAL = total, FECHAEMISION = Date(actual.Mes.AddDays(2)), FECHAVENCIMIENTO = Date(actual.Mes.AddDays(19)),
                    FECHACORTE = Date(actual.Mes.AddDays(27)), RECIBO = $"{s.CONTRATO}-{actual.Periodo}", Mensaje = "",
                    MONTOMINIMO = deudas.First().importe.ToString("F2", Invariant), MONTOTAL = total, SECTORTIPICO = "2",
                    PARCIALES = deudas.Select(r => new { Periodo = r.Periodo, Importe = r.importe.ToString("F2", Invariant), PagoObligatorio = r == deudas.First() ? 1 : 0 }),
                    RESPUESTA = new { Codigo = "0000", Mensaje = "Consulta exitosa" }
                });
            });
        });
    }

    // Registry lookups and the digital receipt enrolment.
    private static void MapClientes(RouteGroupBuilder clientes)
    {
        clientes.MapGet("/dni/{dni}", (string dni) => Lock(() =>
            Data.personas.FirstOrDefault(p => p.dni == dni) is { } p
                ? Results.Json(new { status = true, value = new { p.nombres, p.primerApellido, p.segundoApellido, p.direccion }, msg = (string)null })
                : Results.NotFound()));
        clientes.MapGet("/ruc/{ruc}", (string ruc) => Lock(() =>
            Data.empresas.FirstOrDefault(e => e.ruc == ruc) is { } e
                ? Results.Json(new { status = true, value = new { e.razonSocial, e.tipoContribuyente }, msg = (string)null })
                : Results.NotFound()));
        clientes.MapGet("/validar/{numero}", (string numero) => Lock(() =>
        {
            int estado = Data.Suministro(numero) is not { } s ? -1 : Data.afiliaciones.Any(a => a.contrato == s.CONTRATO && a.activa) ? 0 : 1;
            return new { status = true, value = new { nroSuministro = estado }, msg = "" };
        }));
        clientes.MapPost("/afiliar", (JsonObject body) => Lock(() =>
        {
            string documento = (string)body["nroDocumento"];
            long contrato = (long)body["nroSuministro"];
            if (Data.afiliaciones.Any(a => a.contrato == contrato && a.activa))
                return new { status = true, value = -1, msg = "Cliente ya se encuentra registrado" };
            if (Data.afiliaciones.Any(a => a.contrato == contrato && a.documento == documento && !a.activa))
                return new { status = true, value = -2, msg = "Cliente dado de baja" };
            var afiliacion = new Afiliacion { id = Data.afiliaciones.Select(a => a.id).DefaultIfEmpty().Max() + 1, documento = documento, contrato = contrato, activa = true };
            Data.afiliaciones.Add(afiliacion);
            return new { status = true, value = afiliacion.id, msg = "Cliente afiliado" };
        }));
        clientes.MapPut("/volverafiliar", (JsonObject body) => Lock(() =>
        {
            var afiliacion = Data.afiliaciones.FirstOrDefault(a => a.documento == (string)body["documento"] && a.contrato.ToString() == (string)body["contrato"] && !a.activa);
            if (afiliacion != null) afiliacion.activa = true;
            return new { status = afiliacion != null, value = afiliacion != null ? 1 : 0, msg = afiliacion != null ? "Cliente afiliado" : "No existe afiliación anterior" };
        }));
    }

    // Payment orders, and the payments registered once the card service approves them.
    private static void MapPagos(WebApplication app)
    {
        app.MapPost("/pagos/operacion", (Orden orden) => Lock(() =>
        {
            if (Data.Suministro(orden.Suministro.ToString()) == null || orden.Importe <= 0) return Results.BadRequest();
            orden.IdOrdenPago = Data.ordenes.Count + 1;
            orden.NroOrden = (100000 + orden.IdOrdenPago).ToString(Invariant);
            Data.ordenes.Add(orden);
            return Results.Json(orden);
        }));
        app.MapPost("/pagos/realizar", (JsonObject body) => Lock(() =>
        {
            var s = Data.Suministro((string)body["Suministro"]);
            var orden = Data.ordenes.FirstOrDefault(o => o.NroOrden == (string)body["NroOrden"]);
            if (s == null || orden == null) return Results.Json(new { RESPUESTA = new { Codigo = "0003", Mensaje = "Orden no encontrada" } });
            var periodos = body["Periodos"]!.AsArray().Select(p => (string)p).ToHashSet();
            string ahora = DateTime.Now.ToString("dd/MM/yyyy HH:mm", Invariant);
            foreach (var r in s.recibos.Where(r => !r.Pagado && periodos.Contains(r.Periodo)))
            {
                r.pagado = ahora;
                r.centroPago = "PAGO CON TARJETA";
            }
            return Results.Json(new
            {
                LOTE = 1, TALON = orden.IdOrdenPago, NROOPERACION = (string)body["NroOperacion"], serror = "",
                RESPUESTA = new { Codigo = "0000", Mensaje = "Pago registrado" }
            });
        }));
    }
}
