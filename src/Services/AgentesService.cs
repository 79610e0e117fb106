/*
 * Fetches site and agent lists from relative endpoints on an injected HttpClient, which must
 * already carry a base address, and deserializes the JSON bodies. Both methods start from an empty
 * list and return it unchanged when the status is not successful or an exception is thrown; the
 * exception is only written to the console. Agent names get their first character upper-cased
 * before the list is returned.
 */
using DrareNia.Models;
using System;
using System.Text.Json;

namespace DrareNia.Services
{
    public class AgentesService
    {
        private readonly HttpClient _httpClient;

        public AgentesService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<List<SedeDto>> GetSedes()
        {
            List<SedeDto> lstSedes = new List<SedeDto>();
            try
            {
                // FonoServicioService calls this same endpoint with opcion=9.
                var response = await _httpClient.GetAsync("ListarPagina?opcion=7");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    // A JSON body of null deserializes to null, so callers can get null despite
                    // the empty-list default.
                    lstSedes = await JsonSerializer.DeserializeAsync<List<SedeDto>>(contentStream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstSedes;
        }

        public async Task<List<AgenteDto>> GetAgentes()
        {
            List<AgenteDto> lstAgentes = new List<AgenteDto>();
            try
            {
                var response = await _httpClient.GetAsync("ListarAgentes");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    lstAgentes = await JsonSerializer.DeserializeAsync<List<AgenteDto>>(contentStream);
                    // The guard is needed because the deserializer can return null.
                    if (lstAgentes != null && lstAgentes.Count > 0)
                    {
                        lstAgentes.ForEach(item =>
                        {
                            // Runs per item in place; an exception here is caught below and the
                            // list, partly processed, is still returned.
                            item.Nombre = CapitalizeFirstLetter(item.Nombre);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstAgentes;
        }

        /// <summary>
        /// Null or empty input is returned as is, so the catch is not reached for those values.
        /// </summary>
        public static string CapitalizeFirstLetter(string input)
        {
            try
            {
                if (string.IsNullOrEmpty(input)) return input;
                // Only index 0 changes: "lima centro" becomes "Lima centro", and the rest keeps
                // its original case.
                return char.ToUpper(input[0]) + input.Substring(1);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return input;
        }

    }
}
