/*
 * Loads service-phone entries from the ListarPagina endpoint with opcion=9 on an injected
 * HttpClient; an unsuccessful status or an exception leaves the initial empty list, with the
 * exception only written to the console.
 */
using DrareNia.Models;
using System;
using System.Text.Json;

namespace DrareNia.Services
{
    public class FonoServicioService
    {
        private readonly HttpClient _httpClient;

        public FonoServicioService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<List<FonoServicioDto>> GetAll()
        {
            List<FonoServicioDto> lstFonosServicio = new List<FonoServicioDto>();
            try
            {
                var response = await _httpClient.GetAsync("ListarPagina?opcion=9");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    // A JSON body of null makes this null; for entries that omit the name or
                    // description, the empty-string defaults in FonoServicioDto remain.
                    lstFonosServicio = await JsonSerializer.DeserializeAsync<List<FonoServicioDto>>(contentStream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstFonosServicio;
        }

    }
}
