/*
 * Holds OAuth settings for one connector property: endpoints, client credentials, resource, scope,
 * redirect URI and refresh token, linked by PropertyId and ConnectorId; every field defaults to
 * empty, not null.
 */
namespace Braravik.Common.Models
{
    public class OAuthConfig
    {
        public string AuthEndpoint { get; set; } = "";
        public string TokenEndpoint { get; set; } = "";
        public string ClientId { get; set; } = "";
        public string ClientSecret { get; set; } = "";
        public string Resource { get; set; } = "";
        public string Scope { get; set; } = "";
        public string RedirectUri { get; set; } = "";
        public string RefreshToken { get; set; } = "";
        public string PropertyId { get; set; } = "";
        public string ConnectorId { get; set; } = "";
    }
}
