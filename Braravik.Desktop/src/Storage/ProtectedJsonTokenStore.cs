/*
 * Saves the AuthTokens object as DPAPI-protected JSON in the app's local data folder and reads it
 * back for the same Windows user. The expiry stored with the tokens is never trusted on load.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Braravik.Desktop.Models;


namespace Braravik.Desktop.Storage;

public class ProtectedJsonTokenStore : ITokenStore
{
    private readonly string _path;
    private readonly string _configPath;

    public ProtectedJsonTokenStore()
    {
        var folder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Braravik.Desktop");
        Directory.CreateDirectory(folder);
        _path = Path.Combine(folder, "tokens.dat");
        _configPath = Path.Combine(folder, "config.dat");

    }

    public async Task SaveAsync(AuthTokens tokens, CancellationToken ct = default)
    {
        var json = JsonSerializer.Serialize(tokens);
        var bytes = Encoding.UTF8.GetBytes(json);
        var protectedBytes = ProtectedData.Protect(bytes, null, DataProtectionScope.CurrentUser);

        await File.WriteAllBytesAsync(_path, protectedBytes, ct);
    }

    public async Task<AuthTokens?> LoadAsync(CancellationToken ct = default)
    {
        if (!File.Exists(_path))
            return null;

        try
        {
            var encrypted = await File.ReadAllBytesAsync(_path, ct);
            var raw = ProtectedData.Unprotect(encrypted, null, DataProtectionScope.CurrentUser);
            var json = Encoding.UTF8.GetString(raw);

            var tokens = JsonSerializer.Deserialize<AuthTokens>(json);
            if (tokens == null)
                return null;

            // Marks a loaded token as expired twenty minutes ago, whatever was saved. This makes
            // AuthService.SetTokensAsync and GetTokensAsync refresh it before it is first used.
            tokens.ExpiresAt = DateTime.Now.AddMinutes(-20);
            return tokens;
        }
        catch
        {
            // Any read, decrypt or JSON failure yields null, so a damaged file behaves like having
            // no saved session.
            return null;
        }
    }

    /// <summary>
    /// Deletes both the token file and config.dat from the same folder; either one may be absent.
    /// </summary>
    public Task ClearAsync(CancellationToken ct = default)
    {
        if (File.Exists(_path))
            File.Delete(_path);
        if (File.Exists(_configPath))
            File.Delete(_configPath);

        return Task.CompletedTask;
    }
}
