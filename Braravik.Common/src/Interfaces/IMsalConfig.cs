/*
 * Holds client id, tenant id, secret and redirect URI for app sign-in.
 */
namespace Braravik.Common.Interfaces
{
    public interface IMsalConfig
    {
        string ClientId { get; set; }
        string TenantId { get; set; }
        string ClientSecret { get; set; }
        string RedirectUri { get; set; }
    }
}
