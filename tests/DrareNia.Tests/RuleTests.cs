/*
 * Checks the app's rules through its own helpers, models, view models and services, with no mocks.
 * Plain cases cover billing-period names, supply-bill formatting, card error messages,
 * partial-payment selection and appliance consumption totals. Two tests go over HTTP. One starts
 * an in-process CompanyServer and checks how the services split, trim and capitalize its replies.
 * The other points a client at a closed port and checks the empty, null, zero or false answer each
 * service gives when a call fails.
 */
using System.Globalization;
using DrareNia.Helpers;
using DrareNia.Models;
using DrareNia.Server;
using DrareNia.Services;
using DrareNia.ViewModels;
using Xunit;

namespace DrareNia.Tests;

/// <summary>The rules the jobs rest on, through the app's own classes.</summary>
public class RuleTests
{
    [Theory]
    [InlineData("202401", "ENE-2024")]
    [InlineData("202409", "SET-2024")]
    [InlineData("202512", "DIC-2025")]
    [InlineData("202413", "-2024")]
    public void BillingPeriodGetsItsSpanishMonth(string periodo, string expected)
    {
        Assert.Equal(expected, ConfigHelper.GetFacturacionString(periodo));
    }

    [Fact]
    public void SupplyBillFormatsItsPeriodsDatesAndPartialAmounts()
    {
        // Pins the culture so the formatted dates and amounts below are compared under es-PE
        // whatever machine runs the test.
        CultureInfo.CurrentCulture = new CultureInfo("es-PE");
        var bill = new UserSuministroDto { MESULT = "202403", FECHAVENCIMIENTO = "2024-03-20T00:00:00", FECHACORTE = "" };
        Assert.Equal("MAR-2024", bill.MESULTFORMAT);
        Assert.Equal("2024-03-20", bill.FECHAVENCIMIENTOFORMAT);
        // An empty cut-off date gives an empty string, and a bill with no period gives an empty
        // period text.
        Assert.Equal(string.Empty, bill.FECHACORTEFORMAT);
        Assert.Equal(string.Empty, new UserSuministroDto().MESULTFORMAT);
        // The pending-debt count is text: "0" with no partials, then one per partial, including a
        // partial whose period is blank.
        Assert.Equal("0", bill.DeudasPendientes);
        bill.PARCIALES = new List<PARCIAL> { new() { Periodo = "202403", Importe = "12.5" }, new() { Periodo = " ", Importe = "3" } };
        Assert.Equal("2", bill.DeudasPendientes);
        Assert.Equal("MAR-2024 S/. 12.50", bill.PARCIALES[0].PeriodoImporteFormat);
        // A blank period formats to nothing, leaving the space before the amount, which still gets
        // two decimals.
        Assert.Equal(" S/. 3.00", bill.PARCIALES[1].PeriodoImporteFormat);
    }

    [Fact]
    public void CardErrorCodeGivesItsSpanishMessageOrNothing()
    {
        Assert.Equal("Operación Denegada. Fondos insuficientes. Contactar con entidad emisora de su tarjeta.", ErrorNiubizHelper.GetError("116"));
        Assert.Equal("Operación Denegada. Tarjeta Vencida. Verifique los datos en su tarjeta e ingréselos correctamente.", ErrorNiubizHelper.GetError("101"));
        // A code with no known message gives an empty string rather than null.
        Assert.Equal(string.Empty, ErrorNiubizHelper.GetError("000"));
    }

    [Fact]
    public void OlderPeriodsAreTickedAndLockedAndTheTotalFollowsTheTicks()
    {
        // Both periods come from the clock, so older is always the month just before current.
        string current = DateTime.Now.ToString("yyyyMM"), older = DateTime.Now.AddMonths(-1).ToString("yyyyMM");
        // With only one partial, that partial stays selectable and unticked, so the total starts
        // at zero.
        var single = new PagarReciboDetalleViewModel { userSuministroDto = new UserSuministroDto { PARCIALES = new() { new PARCIAL { Periodo = older, Importe = "10.00" } } } };
        single.LoadParciales();
        Assert.True(single.parciales[0].IsEnabled);
        Assert.False(single.parciales[0].IsChecked);
        Assert.Equal(0m, single.PagarTotal);

        var several = new PagarReciboDetalleViewModel
        {
            userSuministroDto = new UserSuministroDto { PARCIALES = new() { new PARCIAL { Periodo = older, Importe = "40.50" }, new PARCIAL { Periodo = current, Importe = "12.00" } } }
        };
        // With several partials, the older period is pre-ticked and locked, the current one stays
        // open, and the total is the ticked 40.50.
        several.LoadParciales();
        Assert.True(several.parciales[0].IsChecked);
        Assert.False(several.parciales[0].IsEnabled);
        Assert.True(several.parciales[1].IsEnabled);
        Assert.Equal(40.50m, several.PagarTotal);
        several.parciales[1].IsChecked = true;
        // The total is recomputed explicitly after ticking, giving 40.50 + 12.00 = 52.50.
        several.UpdatePagarTotal();
        Assert.Equal(52.50m, several.PagarTotal);
    }

    [Fact]
    public void ApplianceRowTotalsKwhAndSoles()
    {
        var row = new ConsumoItemViewModel { Potencia = 100, Cantidad = 2, Tiempo = 5 };
        // 1.0 kWh agrees with 100 × 2 × 5 divided by 1000, and the test expects 0.5265 soles for
        // that consumption.
        Assert.Equal(1.0, row.TotalConsumo, 6);
        Assert.Equal(0.5265, row.TotalPagar, 6);
        var changed = new List<string>();
        row.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        // Assigning the value the row already holds raises no PropertyChanged.
        row.Cantidad = 2;
        Assert.Empty(changed);
        row.Tiempo = 1;
        // One real change raises its own name, then both derived totals, in that order.
        Assert.Equal(new[] { "Tiempo", "TotalConsumo", "TotalPagar" }, changed);
    }

    [Fact]
    public void CapitalizingTouchesOnlyTheFirstLetter()
    {
        Assert.Equal("Agente sur", AgentesService.CapitalizeFirstLetter("agente sur"));
        // Null passes through as null and an empty string stays empty.
        Assert.Null(AgentesService.CapitalizeFirstLetter(null));
        Assert.Equal(string.Empty, AgentesService.CapitalizeFirstLetter(string.Empty));
    }

    [Fact]
    public async Task ServicesSplitPaymentTimesTrimAndCapitalizeWhatTheServerSends()
    {
        var server = CompanyServer.Build();
        await server.StartAsync();
        try
        {
            // The services reach the started server through ConfigHelper.URL_BASE_AUTH, so the
            // server has to answer at that address.
            var http = new HttpClient { BaseAddress = new Uri(ConfigHelper.URL_BASE_AUTH) };
            var pagos = await new SuministrosService(http).GetHistorialPagos("1000123");
            Assert.Equal("16:05", pagos[0].sHora);
            // Only the leading 07 is fixed; the rest of the date is checked for shape alone.
            Assert.Matches(@"^07/\d{2}/\d{4}$", pagos[0].sFecha);
            Assert.Equal("OFICINA PRINCIPAL", pagos[0].CentroPago);
            var suministros = await new SuministrosService(http).GetAll("45678912");
            Assert.Equal("JUAN CARLOS PEREZ RAMOS", suministros[0].NOMBRES);
            Assert.Equal("juan.perez@correo.example", suministros[0].EMAIL);
            var agentes = await new AgentesService(http).GetAgentes();
            Assert.Contains(agentes, a => a.Nombre == "Agente plaza de armas");
            // The matching DNI and supply number give 1, and another DNI with the same number
            // gives 0.
            Assert.Equal(1, await new UserService(http).VerificarCliente("45678912", "1000456"));
            Assert.Equal(0, await new UserService(http).VerificarCliente("41234567", "1000456"));
        }
        finally
        {
            // Stopping in finally shuts the server down even when an assertion fails.
            await server.StopAsync();
        }
    }

    [Fact]
    public async Task ServicesAnswerEmptyOrNullWhenTheServerFails()
    {
        // Nothing listens on port 9 here, so every call fails to connect.
        var http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:9/api/") };
        Assert.Empty(await new SuministrosService(http).GetAll("45678912"));
        Assert.Empty(await new SuministrosService(http).GetHistorialPagos("1000123"));
        Assert.Empty(await new ArtefactosService(http).GetAll());
        Assert.Empty(await new AgentesService(http).GetSedes());
        Assert.Empty(await new FonoServicioService(http).GetAll());
        Assert.Null(await new UserService(http).LoginUser("45678912", "1234"));
        Assert.Equal(0, await new UserService(http).VerificarCliente("45678912", "1000123"));
        Assert.False(await new UserService(http).CrearUsuario(new UserCreateDto()));
        // ClientesService is built without the dead-port client, yet the test still expects null
        // for this DNI.
        Assert.Null(await new ClientesService().ConsultarDni("45678912"));
        Assert.Null(await new SuministrosService(http).ValidarNroSuministro("1000123"));
    }
}
