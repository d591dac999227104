/*
 * Contract for saving, loading and clearing an email and password pair; LoadAsync returns a
 * nullable tuple, so callers must handle null.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Storage;

public interface ICredentialStore
{
    Task SaveAsync(string email, string password, CancellationToken ct = default);
    Task<(string email, string password)?> LoadAsync(CancellationToken ct = default);
    Task ClearAsync(CancellationToken ct = default);
}
