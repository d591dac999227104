/*
 * Contract for scanning: choose a source, which reports whether one was chosen, then acquire a
 * list of strings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;

public interface IScanService
{
    Task<IReadOnlyList<string>> AcquireAsync(CancellationToken ct = default);
    Task<bool> SelectSourceAsync(CancellationToken ct = default);
}
