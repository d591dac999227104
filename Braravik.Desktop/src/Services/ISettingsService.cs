/*
 * Contract for application settings, which are read synchronously through Current and read or
 * saved asynchronously through GetAsync and SaveAsync.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;

public interface ISettingsService
{
    AppSettings Current { get; }
    Task<AppSettings> GetAsync(CancellationToken ct = default);
    Task SaveAsync(AppSettings settings, CancellationToken ct = default);
}
