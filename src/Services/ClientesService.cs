/*
 * Looks up clients by RUC or DNI and enrolls or re-enrolls them against absolute URLs read from
 * ConfigHelper, building a new HttpClient per call instead of taking one by injection. Every
 * method returns null when the status is not successful or an exception is thrown, the exception
 * being written to the console, so callers must check for null. Lookups append the document number
 * as a path segment; enrollment posts the DTO as JSON and re-enrollment sends a PUT with document
 * and contract.
 */
using DrareNia.Helpers;
using DrareNia.Models;
using System;
using System.Net.Http.Json;
using System.Text.Json;

namespace DrareNia.Services
{
    public class ClientesService
    {
        public ClientesService()
        {
            
        }

        public async Task<ClienteConsultaRuc> ConsultarRuc(string ruc)
        {
            // null! only silences the nullable warning; null is still returned on any failure.
            ClienteConsultaRuc result = null!;
            try
            {
                // The number goes in unescaped as a last path segment: with a configured base
                // ending in /ruc and ruc 20123456789 the request hits .../ruc/20123456789.
                string url = $"{ConfigHelper.URL_CLIENTES_CONSULTAR_RUC}/{ruc}";
                var consultarClienteClient = new HttpClient();
                // Only a success status is read; any other status falls through and returns null.
                var response = await consultarClienteClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    result = JsonSerializer.Deserialize<ClienteConsultaRuc>(json);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return result;
        }

        public async Task<ClienteConsultaDni> ConsultarDni(string dni)
        {
            ClienteConsultaDni result = null!;
            try
            {
                // Same path-segment pattern as ConsultarRuc, using the DNI base URL.
                string url = $"{ConfigHelper.URL_CLIENTES_CONSULTAR_DNI}/{dni}";
                var consultarClienteClient = new HttpClient();
                var response = await consultarClienteClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    result = JsonSerializer.Deserialize<ClienteConsultaDni>(json);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return result;
        }

        public async Task<ClienteCrearResponseDto> AfiliarCliente(ClienteCrearDto clienteCrearDto)
        {
            ClienteCrearResponseDto result = null!;
            try
            {
                // The DTO is serialized with its property names as declared, so the JSON keys
                // match the lower-case property names.
                StringContent stringContent = new StringContent(JsonSerializer.Serialize(clienteCrearDto), System.Text.Encoding.UTF8, "application/json");
                // An unset URL becomes an empty string, which a client with no base address
                // rejects by throwing, so the catch runs and null is returned.
                var response = await new HttpClient().PostAsync(ConfigHelper.URL_CLIENTES_AFILIAR??"", stringContent);
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    result = JsonSerializer.Deserialize<ClienteCrearResponseDto>(json);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return result;
        }

        public async Task<ClienteCrearResponseDto> VolverAfiliarCliente(string nroDocumento, string nroSuministro)
        {
            ClienteCrearResponseDto result = null!;
            try
            {
                // The anonymous object serializes to JSON keys documento and contrato exactly as
                // written here.
                var clienteVolverAfiliar = new
                {
                    documento = nroDocumento,
                    contrato = nroSuministro
                };
                StringContent stringContent = new StringContent(JsonSerializer.Serialize(clienteVolverAfiliar), System.Text.Encoding.UTF8, "application/json");
                // Uses PUT, unlike the POST in AfiliarCliente, but reads the same response shape;
                // a null URL is handled the same way.
                var response = await new HttpClient().PutAsync(ConfigHelper.URL_CLIENTES_VOLVER_AFILIAR??"", stringContent);
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    result = JsonSerializer.Deserialize<ClienteCrearResponseDto>(json);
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
