/*
 * Downloads one document or a batch into a folder through the cloud API, using the access token
 * from the auth service. When no tokens are stored it returns false without sending anything.
 */
using Braravik.Desktop.Models;
using Braravik.Desktop.Storage;

namespace Braravik.Desktop.Services;

public class FileDownloadService : IFileDownloadService
{
    private readonly ICloudCaptureApi _api;
    private readonly IAuthService _auth;

    public FileDownloadService(ICloudCaptureApi api, IAuthService auth)
    {
        _api = api;
        _auth = auth;
    }
    public async Task<bool> DownloadAsync(DocumentDownloadModel document, string downloadPath)
    {
        var tokens = await _auth.GetTokensAsync();
        if (tokens == null)
            return false ;
        return await _api.DownloadDocumentAsync(tokens.Token, document, downloadPath);
    }

    /// <summary>
    /// The batch arrives as one zip archive; the API call checks for an empty list and path.
    /// </summary>
    public async Task<bool> DownloadMultipleAsync(List<DocumentDownloadModel> document, string downloadPath)
    {
        var tokens = await _auth.GetTokensAsync();
        if (tokens == null)
            return false;
        return await _api.DownloadMultipleDocumentsAsync(tokens.Token, document, downloadPath);
    }
}
