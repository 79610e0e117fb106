/*
 * Reads supply data through relative endpoints on the injected HttpClient: supplies for a DNI,
 * payment history, consumption and the current bill. A supply-number check instead uses an
 * absolute ConfigHelper URL with its own HttpClient. The list methods start empty and return that
 * list on a failed status or an exception; the check returns null. Results are post-processed in
 * place, trimming text fields and splitting payment timestamps into date and time.
 */
using DrareNia.Models;
using System;
using System.Net.Http.Json;
using System.Text.Json;

namespace DrareNia.Services
{
    public class SuministrosService
    {
        private readonly HttpClient _httpClient;

        public SuministrosService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<List<SuministroDto>> GetAll(string dni)
        {
            List<SuministroDto> lstSuministros = new List<SuministroDto>();
            try
            {
                // The DNI is placed in the query string without escaping.
                var response = await _httpClient.GetAsync($"ObtenerCliente?dni={dni}");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    lstSuministros = await JsonSerializer.DeserializeAsync<List<SuministroDto>>(contentStream);
                    // The guard is needed because a JSON null body deserializes to null.
                    if (lstSuministros != null && lstSuministros.Count > 0)
                    {
                        lstSuministros.ForEach(x => {
                            // Trim throws on a null field; the catch then returns the
                            // already-assigned list with earlier items trimmed and the rest
                            // untouched.
                            x.NOMBRES = x.NOMBRES.Trim();
                            x.EMAIL = x.EMAIL.Trim();
                            x.DIRECCION = x.DIRECCION.Trim();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstSuministros;
        }

        public async Task<List<HistorialPagoDto>> GetHistorialPagos(string suministro)
        {
            List<HistorialPagoDto> lstHistorialPagos = new List<HistorialPagoDto>();
            try
            {
                // The supply value is sent as the contrato query parameter.
                var response = await _httpClient.GetAsync($"ListarPagos?contrato={suministro}");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    lstHistorialPagos = await JsonSerializer.DeserializeAsync<List<HistorialPagoDto>>(contentStream);
                    if (lstHistorialPagos != null && lstHistorialPagos.Count > 0)
                    {
                        lstHistorialPagos.ForEach(x => {
                            // As in GetAll, a null field or a short timestamp throws, and the list
                            // is returned only partly processed.
                            x.CentroPago = x.CentroPago.Trim();
                            // The first ten characters are taken as the date; a timestamp shorter
                            // than ten characters throws here.
                            x.sFecha = x.sFechaPago.Substring(0, 10);
                            // The remainder after position 10 is trimmed to form the time; a
                            // timestamp of exactly ten characters gives an empty sHora.
                            x.sHora = x.sFechaPago.Substring(10).Trim();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstHistorialPagos;
        }

        public async Task<List<ConsumoDto>> GetConsumos(string suministro)
        {
            List<ConsumoDto> lstConsumos = new List<ConsumoDto>();
            try
            {
                // The response is returned as deserialized, with no post-processing.
                var response = await _httpClient.GetAsync($"ListarConsumo?contrato={suministro}");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    lstConsumos = await JsonSerializer.DeserializeAsync<List<ConsumoDto>>(contentStream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstConsumos;
        }

        public async Task<List<ReciboActualDto>> GetReciboActual(string contrato)
        {
            List<ReciboActualDto> lstRecibos = new List<ReciboActualDto>();
            try
            {
                // The endpoint returns a list, even though callers likely want a single current
                // bill.
                var response = await _httpClient.GetAsync($"ReciboActual?contrato={contrato}");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    lstRecibos = await JsonSerializer.DeserializeAsync<List<ReciboActualDto>>(contentStream);
                    if (lstRecibos != null && lstRecibos.Count > 0)
                    {
                        lstRecibos.ForEach(item => {
                            // Same in-place trimming as GetAll; a null NOMBRES or DIRECCION throws
                            // and stops processing the remaining items.
                            item.NOMBRES = item.NOMBRES.Trim();
                            item.DIRECCION = item.DIRECCION.Trim();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstRecibos;
        }

        public async Task<ValidarNroSuministroDto> ValidarNroSuministro(string suministro)
        {
            // Unlike the list methods, failure here yields null rather than an empty object.
            ValidarNroSuministroDto result = null!;
            try
            {
                // The supply number is appended as an unescaped path segment to the configured
                // URL.
                string url = $"{Helpers.ConfigHelper.URL_VALIDAR_NRO_SUMINISTRO}/{suministro}";
                var validarNroSuministroClient = new HttpClient();
                var response = await validarNroSuministroClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    result = JsonSerializer.Deserialize<ValidarNroSuministroDto>(json);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return result;
        }

    }
}
