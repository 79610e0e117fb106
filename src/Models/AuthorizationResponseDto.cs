/*
 * Wraps the access token string returned by an authorization call.
 */
namespace DrareNia.Models
{
    public class AuthorizationResponseDto
    {
        public string accessToken { get; set; }
    }
}
