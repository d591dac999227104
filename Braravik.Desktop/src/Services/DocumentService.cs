/*
 * Gets the current tokens and, when they exist, asks the cloud API for the documents available for
 * download. Without tokens it returns null and sends no request.
 */
using Braravik.Desktop.Models;
using Braravik.Desktop.Storage;

namespace Braravik.Desktop.Services;

public class DocumentService : IDocumentService
{
    private readonly ICloudCaptureApi _api;
    private readonly IAuthService _auth;

    public DocumentService(ICloudCaptureApi api, IAuthService auth)
    {
        _api = api;
        _auth = auth;
    }
    public async Task<IEnumerable<DocumentDownloadModel>?> GetAvailableDocumentsAsync(bool allUser)
    {
        var tokens = await _auth.GetTokensAsync();
        if (tokens == null)
            return null;
        return await _api.GetDownloadListAsync(allUser, tokens.Token);
    }
}
