/*
 * Contract for uploading a local file under a template id and name, with answers keyed by string
 * and no access token argument.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;

public interface IUploadService
{
    Task<bool> UploadFileAsync(string templateId, string templateName, Dictionary<string, string> answers, string filePath, CancellationToken ct = default);
}
