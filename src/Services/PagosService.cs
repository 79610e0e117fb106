using DrareNia.Helpers;
using DrareNia.Models;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace DrareNia.Services
{
    /// <summary>
    /// Card payment of a supply's periods: the company's payment order, the card service's security
    /// token and authorization, then the payment registered with the company. Like ClientesService,
    /// each call uses a full URL from ConfigHelper.
    /// </summary>
    public class PagosService
    {
        /// <summary>
        /// Creates the payment order for the amount; its NroOrden is the purchase number. Null on
        /// failure.
        /// </summary>
        public async Task<OperacionSuministroDto> CrearOperacion(long suministro, decimal importe)
        {
            OperacionSuministroDto result = null!;
            try
            {
                var operacion = new OperacionSuministroDto { Suministro = suministro, Importe = importe };
                var response = await new HttpClient().PostAsync(ConfigHelper.URL_OPERACION_SUMINISTRO, Json(operacion));
                if (response.IsSuccessStatusCode)
                {
                    result = JsonSerializer.Deserialize<OperacionSuministroDto>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Security token of the card service for the configured user; empty on failure.
        /// </summary>
        public async Task<string> ObtenerToken()
        {
            try
            {
                var client = new HttpClient();
                string credenciales = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{ConfigHelper.VISA_USERNAME}:{ConfigHelper.VISA_PASSWORD}"));
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credenciales);
                var response = await client.GetAsync(ConfigHelper.VISA_API_SECURITY_URL);
                if (response.IsSuccessStatusCode)
                {
                    var authorization = JsonSerializer.Deserialize<AuthorizationResponseDto>(await response.Content.ReadAsStringAsync());
                    return authorization?.accessToken ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// Asks the card service to authorize the charge. An approval comes back as the first item; a
        /// denial (HTTP 400) as the second. Both are null when the service cannot be reached.
        /// </summary>
        public async Task<(VisaResponseDto aprobado, VisaResponse400Dto denegado)> Autorizar(string token, string nroOrden, decimal importe,
            string nroTarjeta, string mesVencimiento, string anioVencimiento, string cvv)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token);
                var autorizacion = new
                {
                    channel = "mobile",
                    order = new { purchaseNumber = nroOrden, amount = importe, currency = "PEN" },
                    card = new { cardNumber = nroTarjeta, expirationMonth = mesVencimiento, expirationYear = anioVencimiento, cvv2 = cvv }
                };
                var response = await client.PostAsync(ConfigHelper.VISA_API_AUTHORIZATION_URL, Json(autorizacion));
                string json = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                {
                    return (JsonSerializer.Deserialize<VisaResponseDto>(json), null);
                }
                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    return (null, JsonSerializer.Deserialize<VisaResponse400Dto>(json));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return (null, null);
        }

        /// <summary>
        /// Registers the authorized payment of the given periods with the company. Null on failure.
        /// </summary>
        public async Task<RealizarPagoDto> RegistrarPago(string suministro, string nroOrden, string nroOperacion, decimal importe, List<string> periodos)
        {
            RealizarPagoDto result = null!;
            try
            {
                var pago = new
                {
                    Suministro = suministro,
                    NroOrden = nroOrden,
                    NroOperacion = nroOperacion,
                    Importe = importe,
                    Periodos = periodos
                };
                var response = await new HttpClient().PostAsync(ConfigHelper.URL_API_PAGO, Json(pago));
                if (response.IsSuccessStatusCode)
                {
                    result = JsonSerializer.Deserialize<RealizarPagoDto>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return result;
        }

        private static StringContent Json(object body) =>
            new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
    }
}
