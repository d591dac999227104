/*
 * Persists one email and password pair per Windows user. The pair is stored as JSON, encrypted
 * with DPAPI in the CurrentUser scope, in a file under local application data. Saving overwrites
 * the file. Loading returns null when the file is absent or cannot be decrypted or parsed.
 * Clearing deletes the file.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Braravik.Desktop.Storage;

public class ProtectedJsonCredentialStore : ICredentialStore
{
    private readonly string _path;

    public ProtectedJsonCredentialStore()
    {
        var folder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Braravik.Desktop");
        // The folder is created here so SaveAsync can write without checking for it first.
        Directory.CreateDirectory(folder);
        _path = Path.Combine(folder, "creds.dat");
    }

    public async Task SaveAsync(string email, string password, CancellationToken ct = default)
    {
        var json = JsonSerializer.Serialize(new Creds(email, password));
        var bytes = Encoding.UTF8.GetBytes(json);
        var protectedBytes = ProtectedData.Protect(bytes, null, DataProtectionScope.CurrentUser);
        await File.WriteAllBytesAsync(_path, protectedBytes, ct);
    }

    public async Task<(string email, string password)?> LoadAsync(CancellationToken ct = default)
    {
        if (!File.Exists(_path)) return null;
        try
        {
            var bytes = await File.ReadAllBytesAsync(_path, ct);
            // This throws when the bytes were protected under another user account or are corrupt.
            // The catch below turns that into null.
            var raw = ProtectedData.Unprotect(bytes, null, DataProtectionScope.CurrentUser);
            var json = Encoding.UTF8.GetString(raw);
            var creds = JsonSerializer.Deserialize<Creds>(json);
            // Deserializing the JSON literal null yields a null record, which is reported the same
            // way as a missing file.
            if (creds is null) return null;
            return (creds.Email, creds.Password);
        }
        catch
        {
            return null;
        }
    }

    public Task ClearAsync(CancellationToken ct = default)
    {
        if (File.Exists(_path))
            File.Delete(_path);
        return Task.CompletedTask;
    }

    private record Creds(string Email, string Password);

}
