/*
 * Scanner service that does nothing: source selection reports false and acquisition returns an
 * empty list of paths.
 */
using System.Net.Http.Json;

namespace Braravik.Desktop.Services;

public class DummyScanService : IScanService
{
    public Task<bool> SelectSourceAsync(CancellationToken ct = default) => Task.FromResult(false);
    public Task<IReadOnlyList<string>> AcquireAsync(CancellationToken ct = default) => Task.FromResult<IReadOnlyList<string>>(Array.Empty<string>());
}
