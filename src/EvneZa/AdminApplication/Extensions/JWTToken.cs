/*
 * Pairs an access token string with its Expires value as a long.
 */
namespace EvneZa.AdminApplication.Extensions
{
    public class JWTToken
    {
        public string AccessToken { get; set; }
        public long Expires { get; set; }
    }
}
