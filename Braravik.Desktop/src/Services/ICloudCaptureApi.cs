/*
 * Contract for the remote capture API. Each data call takes the access token as an explicit
 * argument; the two login calls produce tokens, and refresh takes the current pair. It covers
 * workflow templates, picklist items, uploading a file with answers keyed by string, and listing
 * and downloading documents one at a time or in a batch to a path.
 */
using Braravik.Desktop.Dto;
using Braravik.Desktop.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;

public interface ICloudCaptureApi
{
    Task<AuthTokens> LoginAsync(string email, string password, CancellationToken ct = default);
    Task<AuthTokens> LoginSessionAsync(string sessionId, string redirectDomain, string redirectIp, CancellationToken ct = default);
    /// <summary>
    /// Needs both the current access token and the refresh token, and returns the new pair as a
    /// RefreshTokenDto, not as AuthTokens.
    /// </summary>
    Task<RefreshTokenDto> RefreshAsync(string token, string refreshToken, CancellationToken ct = default);
    Task<IReadOnlyList<WorkFlowResponse>> GetTemplatesAsync(string accessToken, CancellationToken ct = default);
    Task<IReadOnlyList<string>> GetPickListItemAsync(string picklistId, string accessToken, CancellationToken ct = default);
    Task<bool> UploadFileAsync(string accessToken, string templateId, string templateName, Dictionary<string, string> answers, string filePath, CancellationToken ct = default);
    Task<List<DocumentDownloadModel>> GetDownloadListAsync(bool allUsers, string accessToken, CancellationToken ct = default);
    Task<bool> DownloadDocumentAsync(string accessToken, DocumentDownloadModel document, string downloadPath, CancellationToken ct = default);
    Task<bool> DownloadMultipleDocumentsAsync(string accessToken, List<DocumentDownloadModel> documents, string downloadPath, CancellationToken ct = default);
}
