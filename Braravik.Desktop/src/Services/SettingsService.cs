/*
 * Keeps app settings in settings.json under the user's local application data folder and holds one
 * copy in memory. The first read loads the file into the cache. A save replaces the cache before
 * writing, so later reads see the new settings while the write runs.
 */
namespace Braravik.Desktop.Services;

using System.Text.Json;

public class SettingsService : ISettingsService
{
    private readonly string _path;
    private AppSettings? _cached;
    private readonly object _lock = new();

    /// <summary>
    /// Loads on first access and falls back to defaults when the file is missing or deserializes to
    /// null.
    /// </summary>
    public AppSettings Current => _cached ??= File.Exists(_path)
        ? JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(_path)) ?? new AppSettings()
        : new AppSettings();

    public SettingsService(CancellationToken ct = default)
    {
        var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Braravik.Desktop");
        Directory.CreateDirectory(dir);
        _path = Path.Combine(dir, "settings.json");
    }

    public async Task<AppSettings> GetAsync(CancellationToken ct = default)
    {
        if (_cached is not null) return _cached;

        AppSettings? local;
        lock (_lock)
        {
            // The file read happens outside the lock, so two callers may both read it; the first
            // one to finish, or a save meanwhile, sets the cache.
            if (_cached is not null) return _cached;
        }
        local = File.Exists(_path)
            ? JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(_path)) ?? new AppSettings()
            : new AppSettings();

        // Whichever copy reached the cache first is kept, so an earlier save or a concurrent read
        // wins over this one.
        lock (_lock) { local = _cached ??= local; }
        return await Task.FromResult(local);
    }

    public async Task SaveAsync(AppSettings model, CancellationToken ct = default)
    {
        lock (_lock) { _cached = model; }
        var json = JsonSerializer.Serialize(model, new JsonSerializerOptions { WriteIndented = true });
        await File.WriteAllTextAsync(_path, json);
    }
}
