/*
 * Loads the appliance list from the ListarArtefactos endpoint on an injected HttpClient and
 * deserializes it; an unsuccessful status or an exception leaves the initial empty list, with the
 * exception only written to the console.
 */
using DrareNia.Models;
using System;
using System.Net.Http.Json;
using System.Text.Json;

namespace DrareNia.Services
{
    public class ArtefactosService
    {
        private readonly HttpClient _httpClient;

        public ArtefactosService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<List<ArtefactoDto>> GetAll()
        {
            List<ArtefactoDto> lstArtefactos = new List<ArtefactoDto>();
            try
            {
                var response = await _httpClient.GetAsync("ListarArtefactos");
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    // A JSON body of null makes this null instead of empty.
                    lstArtefactos = await JsonSerializer.DeserializeAsync<List<ArtefactoDto>>(contentStream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return lstArtefactos;
        }

    }
}
