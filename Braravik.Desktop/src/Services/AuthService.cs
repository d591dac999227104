/*
 * Keeps the signed-in session in memory. A password login or a session login fills the tokens, a
 * refresh replaces them in place, and each login or token set decodes the role into IsUser.
 * Callers get tokens through GetTokensAsync, which refreshes them when they are within a minute of
 * expiry and returns null if that refresh fails. Expiry is never read from the token itself; it is
 * set to fifteen minutes after each login or refresh.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Braravik.Desktop.Models;

namespace Braravik.Desktop.Services;

public class AuthService : IAuthService
{
    private AuthTokens Tokens { get; set; } = null!;

    private readonly ICloudCaptureApi _api;

    public bool IsAuthenticated => Tokens != null;
    public bool IsUser { get; set; }

    public AuthService(ICloudCaptureApi api)
    {
        _api = api;
    }

    public async Task<bool> LoginWithSessionAsync(string sessionId, string redirectIp, string redirectDomain, CancellationToken ct = default)
    {
        var result = await _api.LoginSessionAsync(sessionId, redirectDomain, redirectIp, ct);
        if (result == null)
            return false;
        result.ExpiresAt = DateTimeOffset.Now.AddMinutes(15);
        Tokens = result;
        DecodeRoleClaim(Tokens.Token);
        return true;
    }

    public async Task<AuthTokens?> GetTokensAsync(CancellationToken ct = default)
    {
        if (Tokens is null)
            return null;

        // Example: a token with 45 seconds left counts as expiring soon and is refreshed before it
        // is returned. One with two minutes left is returned as is.
        var expiringSoon = Tokens.ExpiresAt <= DateTimeOffset.UtcNow.AddMinutes(1);

        if (expiringSoon)
        {
            var ok = await RefreshAsync(ct);
            if (!ok)
                return null;
        }

        return Tokens;
    }

    public async Task<bool> LoginAsync(string email, string password, CancellationToken ct = default)
    {
        var result = await _api.LoginAsync(email, password, ct);
        if (result == null)
            return false;
        result.ExpiresAt = DateTimeOffset.Now.AddMinutes(15);
        Tokens = result;
        DecodeRoleClaim(Tokens.Token);
        return true;
    }

    public async Task<bool> RefreshAsync(CancellationToken ct = default)
    {
        if (Tokens == null)
            return false;

        var response = await _api.RefreshAsync(
            Tokens.Token,
            Tokens.TokenRefresh,
            ct);

        if (response == null)
            return false;

        // Updates the existing token object in place, so a caller still holding the instance
        // returned by GetTokensAsync sees the new values.
        Tokens.TokenRefresh = response.RefreshToken;
        Tokens.Token = response.AccessToken;
        Tokens.ExpiresAt = DateTime.Now.AddMinutes(15);

        return true;
    }

    public async Task SetTokensAsync(AuthTokens tokens)
    {
        Tokens = tokens;
        // The refresh runs before decoding so the role comes from the newest token. If the refresh
        // fails, the stored token is kept and its role is still decoded.
        if (Tokens.ExpiresAt <= DateTime.Now)
            await RefreshAsync();
        DecodeRoleClaim(Tokens.Token);
    }

    public void DecodeRoleClaim(string jwtToken)
    {
        if (string.IsNullOrWhiteSpace(jwtToken))
            throw new ArgumentException("Token is null or empty.", nameof(jwtToken));

        var handler = new JwtSecurityTokenHandler();
        var token = handler.ReadJwtToken(jwtToken);
        // Takes the first role claim and treats a token without one as a plain user. Any role
        // other than exactly "User" sets IsUser to false.
        var role = token.Claims
        .FirstOrDefault(c => c.Type ==
            ClaimTypes.Role)?.Value ?? "User";
        
        if (role == "User")
        {
            IsUser = true;
        }
        else
        {
            IsUser = false;
        }
    }


    public Task LogoutAsync()
    {
        // Only drops the in-memory tokens, which makes IsAuthenticated false. Tokens persisted
        // elsewhere are not touched here.
        Tokens = null;
        return Task.CompletedTask;
    }
}
