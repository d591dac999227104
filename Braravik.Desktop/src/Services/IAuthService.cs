/*
 * Contract for the app's sign-in state, with login by email and password or by session id, token
 * refresh, storing and reading tokens, and logout; each login and refresh call reports success as
 * a bool.
 */
using Braravik.Desktop.Models;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;

public interface IAuthService
{
    bool IsUser { get; set; }
    bool IsAuthenticated { get; }
    Task<AuthTokens?> GetTokensAsync(CancellationToken ct = default);
    Task<bool> LoginAsync(string email, string password, CancellationToken ct = default);
    /// <summary>
    /// Takes redirectIp before redirectDomain, the reverse of ICloudCaptureApi.LoginSessionAsync,
    /// so pass these by name when forwarding them.
    /// </summary>
    Task<bool> LoginWithSessionAsync(string sessionId, string redirectIp, string redirectDomain, CancellationToken ct = default);
    Task<bool> RefreshAsync(CancellationToken ct = default);
    Task SetTokensAsync(AuthTokens tokens);
    Task LogoutAsync();
}
