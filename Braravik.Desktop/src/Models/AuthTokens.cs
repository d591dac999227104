namespace Braravik.Desktop.Models;

/// <summary>
/// The session's token pair and where the service answers for this user.
/// </summary>
public class AuthTokens
{
    public string Token { get; set; } = string.Empty;
    public string TokenRefresh { get; set; } = string.Empty;
    public string? RedirectDomain { get; set; }
    public string? RedirectIp { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
}
