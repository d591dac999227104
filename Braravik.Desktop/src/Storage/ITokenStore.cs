/*
 * Contract for saving, loading and clearing AuthTokens; LoadAsync returns a nullable result, so
 * callers must handle null.
 */
using Braravik.Desktop.Models;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Storage;

public interface ITokenStore
{
    Task SaveAsync(AuthTokens tokens, CancellationToken ct = default);
    Task<AuthTokens?> LoadAsync(CancellationToken ct = default);
    Task ClearAsync(CancellationToken ct = default);
}
