/*
 * Contract for a cancellable, asynchronous camera capture that returns a string or null.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services.Camera;
public interface ICameraService
{
    Task<string?> CaptureAsync(CancellationToken ct = default);
}
