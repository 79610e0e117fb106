/*
 * Handles client verification, user login, token-based supply login, profile update and sign-up.
 * Most calls use relative endpoints on the injected HttpClient; LoginSuministro first gets a token
 * from GetToken, then queries an absolute ConfigHelper URL with that token in the Authorization
 * header and copies it onto the result. Failures are written to the console and mapped to a
 * neutral value: 0, null, an empty token or false.
 */
using DrareNia.Models;
using System;
using System.Net.Http.Json;
using System.Text.Json;

namespace DrareNia.Services
{
    public class UserService
    {
        private readonly HttpClient _httpClient;

        public UserService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<int> VerificarCliente(string dni, string suministro)
        {
            try
            {
                // The supply parameter is sent under the telefono query key.
                var response = await _httpClient.GetAsync($"VerificarCliente?dni={dni}&telefono={suministro}");
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    // The null-forgiving operator hides a possible null; a JSON body of null makes
                    // the next line throw, and the catch turns that into 0.
                    VerificarClienteDto verificarClienteDto = JsonSerializer.Deserialize<VerificarClienteDto>(json)!;
                    return verificarClienteDto.Resultado;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // A return of 0 covers a failed status and an exception, so callers cannot tell these
            // apart from a server Resultado of 0.
            return 0;
        }

        public async Task<UserDto> LoginUser(string user, string password)
        {
            UserDto userDto = null!;
            try
            {
                // Credentials go as a form-url-encoded body, not JSON like the other posts in this
                // class.
                var formContent = new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string, string>("usuario", user),
                        new KeyValuePair<string, string>("clave", password),
                });

                var response = await _httpClient.PostAsync("LoginUsuario", formContent);
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    userDto = JsonSerializer.Deserialize<UserDto>(json);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // Stays null on a failed status, an exception, or a JSON body of null.
            return userDto;
        }

        public async Task<UserSuministroDto> LoginSuministro(string suministro)
        {
            UserSuministroDto userSuministroDto = null!;
            try
            {
                // GetToken must run first; it returns an empty string on failure.
                var token = await GetToken();
                var client = new HttpClient
                {
                    DefaultRequestHeaders =
                    {
                        { "Authorization", token }
                    }
                };
                // The supply number is concatenated with no separator, so the configured URL must
                // already end where the number begins.
                var response = await client.GetAsync($"{Helpers.ConfigHelper.URL_API_CONSULTA_SUMINISTRO}{suministro}");
                if (response.IsSuccessStatusCode)
                {
                    string json = await response.Content.ReadAsStringAsync();
                    userSuministroDto = JsonSerializer.Deserialize<UserSuministroDto>(json)!;
                    // The token is copied onto the result for the caller; a JSON body of null
                    // throws here and the method returns null.
                    userSuministroDto.Token = token;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return userSuministroDto;
        }

        private async Task<string> GetToken()
        {
            try
            {
                // The body is serialized as JSON and posted with an x-api-key header, on a client
                // built only for this call.
                var tokenBody = new
                {
                    vIp = "<CLIENT_ID>",
                    Pass = "<CLIENT_PASSWORD>"
                };
                var stringContent = new StringContent(JsonSerializer.Serialize(tokenBody), System.Text.Encoding.UTF8, "application/json");
                var tokenClient = new HttpClient
                {
                    DefaultRequestHeaders =
                    {
                        { "x-api-key", "<API_KEY>" }
                    }
                };
                var response = await tokenClient.PostAsync(Helpers.ConfigHelper.URL_API_LOGIN_WSBANCA, stringContent);
                if (response.IsSuccessStatusCode)
                {
                    string token = await response.Content.ReadAsStringAsync();
                    // The body is treated as a JSON string literal, so quotes are stripped: "abc"
                    // becomes abc.
                    return token.Replace("\"", "");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // An empty string signals failure to LoginSuministro.
            return string.Empty;
        }

        public async Task<bool> ActualizarUsuario(string id, string email, string telefono, string clave)
        {
            try
            {
                // The id parameter is sent as the Dni key, and clave as Contrasena.
                var usuarioActualizacion = new
                {
                    Dni = id,
                    Email = email,
                    Telefono = telefono,
                    Contrasena = clave
                };
                StringContent stringContent = new StringContent(JsonSerializer.Serialize(usuarioActualizacion), System.Text.Encoding.UTF8, "application/json");
                // Only the status code matters; the response body is ignored.
                return (await _httpClient.PostAsync("ActualizarUsuario", stringContent)).IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return false;
        }

        public async Task<bool> CrearUsuario(UserCreateDto userCreateDto)
        {
            try
            {
                // The whole DTO is posted as JSON; the response is read as a list whose first item
                // carries the result.
                StringContent stringContent = new StringContent(JsonSerializer.Serialize(userCreateDto), System.Text.Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync("RegistrarUsuario", stringContent);
                if (response.IsSuccessStatusCode)
                {
                    using var contentStream = await response.Content.ReadAsStreamAsync();
                    var list = await JsonSerializer.DeserializeAsync<List<UserCreateResultDto>>(contentStream);
                    if (list != null && list.Count > 0)
                    {
                        // Any value other than "1" counts as success; a null vNombre throws here
                        // and the method returns false.
                        return !list[0].vNombre.Equals("1"); //1 para error, 0 para ok
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // False covers a failed status, an empty or null list, and any exception.
            return false;
        }

    }
}
