/*
 * Talks to a remote server over HTTP for sign-in, token refresh, workflow template and picklist
 * lookups, file upload and document download. The bearer token and the server base URL are kept in
 * static fields, so all instances share them. The sign-in methods set the base URL. Later workflow
 * calls build absolute URIs from it, and EnsureBaseUrlLoadedAsync loads it from the token store
 * while it is still empty. Each workflow call sends the caller's access token as a Bearer header.
 * A non-success status becomes a false, null or empty result instead of an exception.
 */
using Braravik.Desktop.Dto;
using Braravik.Desktop.Models;
using Braravik.Desktop.Storage;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Authentication;
using System.Text.Json;

namespace Braravik.Desktop.Services;

public class CloudCaptureApi : ICloudCaptureApi
{
    private readonly HttpClient _http;
    private readonly UploadHistoryService _uploadHistoryService;
    /// <summary>
    /// Camel-case naming is used for every JSON response read here and for bodies built with
    /// JsonContent; the upload metadata is serialized without these options.
    /// </summary>
    private readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };


    private static string? _clientType = "Windows";
    private readonly ITokenStore _tokenStore;

    /// <summary>
    /// Static, so all instances share it. Once set it ends in exactly one slash, which lets request
    /// paths be appended without a leading slash.
    /// </summary>
    private static string? _baseUrl;
    private static string? _token;

    public CloudCaptureApi(HttpClient http, UploadHistoryService uploadHistoryService, ITokenStore tokenStore)
    {
        _tokenStore = tokenStore;
        _http = http;
        _uploadHistoryService = uploadHistoryService;
    }

    /// <summary>
    /// Reads the token store only while the static field is empty, so a base URL captured at
    /// sign-in is reused without touching storage.
    /// </summary>
    private async Task EnsureBaseUrlLoadedAsync(CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(_baseUrl))
        {
            var tokens = await _tokenStore.LoadAsync();
            // The redirect domain takes precedence over the redirect IP when it is set.
            _baseUrl = string.IsNullOrEmpty(tokens?.RedirectDomain) ? tokens?.RedirectIp : tokens.RedirectDomain;

            // When both redirect values are missing or blank there is no server to call, so every
            // workflow method stops here before sending anything.
            if (string.IsNullOrWhiteSpace(_baseUrl))
                throw new InvalidOperationException("Base URL not found. Please log in again.");

            // TrimEnd strips every trailing slash before one is added back, so a stored abc//
            // becomes abc/ and a plain abc also becomes abc/.
            _baseUrl = _baseUrl.TrimEnd('/') + "/";
        }
    }

    /// <summary>
    /// Returns null rather than throwing for blank credentials, a non-success status or an empty
    /// body; transport errors and cancellation still surface as exceptions.
    /// </summary>
    public async Task<AuthTokens?> LoginAsync(string email, string password, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(password))
            return null;

        var dto = new LoginDto()
        {
            Email = email,
            Password = password,
            browser = "Windows Client",
            KeepMeLogin = true
        };

        // Sign-in uses a path relative to the HttpClient's base address, because the per-account
        // base URL is only learned from this response.
        using var response = await _http.PostAsJsonAsync("api/auth/public/login", dto, ct);
        if (!response.IsSuccessStatusCode)
            return null;

        var tokens = await response.Content.ReadFromJsonAsync<AuthTokens>(_jsonOptions, ct);
        if (tokens == null)
            return null;

        // ✅ CAPTURE TOKEN
        _token = tokens.Token;

        // ✅ CAPTURE BASE URL
        if(!string.IsNullOrEmpty(tokens.RedirectDomain))
            _baseUrl = tokens.RedirectDomain.TrimEnd('/') + "/";
        else if(!string.IsNullOrEmpty(tokens.RedirectIp))
            _baseUrl = tokens.RedirectIp.TrimEnd('/') + "/";
            

        // When both redirect values are empty, _baseUrl keeps whatever an earlier sign-in or the
        // token store put there.
        return tokens;
    }

    /// <summary>
    /// Redeems a session id for tokens. Unlike LoginAsync, the base URL comes from the redirect
    /// arguments, with the domain chosen over the IP, and not from the response.
    /// </summary>
    public async Task<AuthTokens?> LoginSessionAsync(string sessionId, string redirectDomain,string redirectIp, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(sessionId))
            return null;
        var requestUri = $"api/auth/public/redeem?Session={sessionId}";
        using var response = await _http.GetAsync(requestUri, ct);
        if (!response.IsSuccessStatusCode)
            return null;

        var tokens = await response.Content.ReadFromJsonAsync<RefreshTokenDto>(_jsonOptions, ct);
        if (tokens == null)
            return null;
        // ✅ CAPTURE TOKEN
        _token = tokens.AccessToken;

        // ✅ CAPTURE BASE URL
        if(!string.IsNullOrWhiteSpace(redirectDomain))
            _baseUrl = redirectDomain.TrimEnd('/') + "/";
        else if(!string.IsNullOrWhiteSpace(redirectIp))
            _baseUrl = redirectIp.TrimEnd('/') + "/";

        // ExpiresAt is computed locally as fifteen minutes from now rather than read from the
        // response, and the redirect arguments are handed back for storage.
        return new AuthTokens(){Token = tokens.AccessToken,TokenRefresh = tokens.RefreshToken,RedirectDomain = redirectDomain,RedirectIp = redirectIp,ExpiresAt = DateTime.Now.AddMinutes(15)};
    }

    /// <summary>
    /// Posts the current access token together with the refresh token and returns the server's new
    /// pair, or null for a blank refresh token or a non-success status.
    /// </summary>
    public async Task<RefreshTokenDto?> RefreshAsync(string token,string refreshToken, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(refreshToken))
            return null;
        var dto = new RefreshTokenDto()
        {
            AccessToken = token,
            RefreshToken = refreshToken
        };
        using var response = await _http.PostAsJsonAsync($"api/auth/public/refresh-token", dto, ct);
        if (!response.IsSuccessStatusCode)
            return null;

        // If the body is empty or has no access token, the static token keeps its previous value,
        // while the caller still gets the possibly null result.
        var tokens = await response.Content.ReadFromJsonAsync<RefreshTokenDto>(_jsonOptions, ct);
        // ✅ CAPTURE TOKEN
        _token = tokens?.AccessToken ?? _token;
        return tokens;
    }

    /// <summary>
    /// Fetches the workflow templates; a non-success status is written to the console with the
    /// response body and yields an empty list.
    /// </summary>
    public async Task<IReadOnlyList<WorkFlowResponse>> GetTemplatesAsync(string accessToken, CancellationToken ct = default)
    {
        await EnsureBaseUrlLoadedAsync(ct);

        var dto = new { ClientId = "88888888" };
        var requestUri = $"{_baseUrl}api/workflow/{_clientType}/AllTemplates";

        using var request = new HttpRequestMessage(HttpMethod.Post, requestUri);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        request.Content = JsonContent.Create(dto, options: _jsonOptions); 

        using var response = await _http.SendAsync(request, ct);
        if (!response.IsSuccessStatusCode)
        {
            var errorContent = await response.Content.ReadAsStringAsync(ct);
            Console.WriteLine($"[GetTemplatesAsync] Error: {response.StatusCode} - {errorContent}");
            return Array.Empty<WorkFlowResponse>();
        }

        return await response.Content.ReadFromJsonAsync<List<WorkFlowResponse>>(_jsonOptions, ct);
    }

    /// <summary>
    /// Posts the picklist id in a one-field JSON object and returns the item strings, or an empty
    /// list after logging a non-success status.
    /// </summary>
    public async Task<IReadOnlyList<string>> GetPickListItemAsync(string picklistId, string accessToken, CancellationToken ct = default)
    {
        await EnsureBaseUrlLoadedAsync(ct);
        var dto = new { picklistId = picklistId };
        var requestUri = $"{_baseUrl}api/workflow/{_clientType}/AllPicklist";

        using var request = new HttpRequestMessage(HttpMethod.Post, requestUri);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        request.Content = JsonContent.Create(dto, options: _jsonOptions);

        using var response = await _http.SendAsync(request, ct);
        if (!response.IsSuccessStatusCode)
        {
            var errorContent = await response.Content.ReadAsStringAsync(ct);
            Console.WriteLine($"[GetTemplatesAsync] Error: {response.StatusCode} - {errorContent}");
            return Array.Empty<string>();
        }

        return await response.Content.ReadFromJsonAsync<List<string>>(_jsonOptions, ct);
    }


    /// <summary>
    /// Uploads in two requests that share one new GUID: first the metadata with the answers, then
    /// the file through the private overload. A failed metadata post returns false at once and adds
    /// no history entry. Otherwise the result of the file upload is recorded and returned.
    /// </summary>
    public async Task<bool> UploadFileAsync(string accessToken, string templateId, string templateName,
        Dictionary<string, string> answers, string filePath, CancellationToken ct = default)
    {
        await EnsureBaseUrlLoadedAsync(ct);
        if (!File.Exists(filePath))
            throw new FileNotFoundException("File not found.", filePath);
        var guid = Guid.NewGuid().ToString();
        // Upload metadata first
        var metadata = new
        {
            guid = guid,
            workflowId = templateId,
            fileName = Path.GetFileName(filePath),
            metadata = answers
        };

        // Default serializer options apply, so property names go out exactly as written in the
        // anonymous object and answers becomes a nested JSON object.
        using (var metadataRequest =
               new HttpRequestMessage(HttpMethod.Post, _baseUrl + $"api/workflow/{_clientType}/upload-metadata"))
        {
            metadataRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            metadataRequest.Content = new StringContent(
                JsonSerializer.Serialize(metadata),
                System.Text.Encoding.UTF8,
                "application/json");
            using (var metadataResponse = await _http.SendAsync(metadataRequest, ct))
            {
                if (!metadataResponse.IsSuccessStatusCode)
                {
                    return false;
                }
            }
        }

        // Now upload the file itself
        var Success = await UploadFileAsync(accessToken, templateId, templateName, guid, filePath, ct);
        // An entry is recorded for success and failure alike; FileName holds the full local path,
        // not only the name sent to the server.
        _uploadHistoryService.Add(new UploadHistoryModel()
        {
            FileName = filePath,
            IsAutomatic = false,
            Message = "",
            Status = Success ? "Success" : "Failed",
            TemplateName = templateName,
            UploadedAt = DateTime.Now,

        });

        return Success;
    }


    /// <summary>
    /// Sends the file as multipart form data carrying the same GUID as the metadata post; it
    /// returns true only on a success status.
    /// </summary>
    private async Task<bool> UploadFileAsync(string accessToken, string workflowId, string workflowName, string guid, string filePath, CancellationToken ct = default)
    {
        await EnsureBaseUrlLoadedAsync(ct);
        if (!File.Exists(filePath))
            throw new FileNotFoundException("File not found.", filePath);

        using var form = new MultipartFormDataContent
        {
            { new StringContent(workflowId), "workflowId" },
            { new StringContent(workflowName), "workflowName" },
            { new StringContent(guid), "guid" },
            { new StringContent(Path.GetFileName(filePath)), "fileName" }
        };

        await using var fs = File.OpenRead(filePath);
        var fileContent = new StreamContent(fs);
        fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        form.Add(fileContent, "file", Path.GetFileName(filePath));

        using var request = new HttpRequestMessage(HttpMethod.Post, _baseUrl + $"api/workflow/{_clientType}/Upload")
        {
            Content = form
        };
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

        using var response = await _http.SendAsync(request, ct);
        if (!response.IsSuccessStatusCode)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the documents available for download; null means a non-success status, which is also
    /// logged to the console.
    /// </summary>
    public async Task<List<DocumentDownloadModel>?> GetDownloadListAsync(bool allUsers, string accessToken, CancellationToken ct = default)
    {
        await EnsureBaseUrlLoadedAsync(ct);
        var requestUri = $"{_baseUrl}api/workflow/{_clientType}/GetDownloadList";

        using var request = new HttpRequestMessage(HttpMethod.Post, requestUri);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        // The body is a bare JSON boolean, not an object.
        request.Content = JsonContent.Create(allUsers, options: _jsonOptions);

        using var response = await _http.SendAsync(request, ct);
        if (!response.IsSuccessStatusCode)
        {
            var errorContent = await response.Content.ReadAsStringAsync(ct);
            Console.WriteLine($"[GetDownloadListAsync] Error: {response.StatusCode} - {errorContent}");
            return null;
        }

        return await response.Content.ReadFromJsonAsync<List<DocumentDownloadModel>>(_jsonOptions, ct);
    }

    /// <summary>
    /// Writes one requested document into downloadPath under its file name. False only reflects a
    /// non-success status; I/O errors throw.
    /// </summary>
    public async Task<bool> DownloadDocumentAsync(string accessToken, DocumentDownloadModel document, string downloadPath, CancellationToken ct = default)
    {
        await EnsureBaseUrlLoadedAsync(ct);
        if (string.IsNullOrWhiteSpace(downloadPath))
            throw new ArgumentException("Download path cannot be empty.", nameof(downloadPath));
        Directory.CreateDirectory(downloadPath);
        var requestUri = $"{_baseUrl}api/workflow/{_clientType}/DownloadDocument";
        using var request = new HttpRequestMessage(HttpMethod.Post, requestUri);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        request.Content = JsonContent.Create(document, options: _jsonOptions);
        // ResponseHeadersRead returns once the headers arrive, so the body is streamed to disk
        // instead of being buffered in memory first.
        using var response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
        if (!response.IsSuccessStatusCode)
        {
            return false;
        }
        // Only the last path segment of the server-side name is kept, so a FileName of
        // reports/q1.pdf is saved as q1.pdf inside downloadPath, replacing any existing file.
        var fileName = Path.GetFileName(document.FileName);
        var fullPath = Path.Combine(downloadPath, fileName);
        await using var responseStream = await response.Content.ReadAsStreamAsync(ct);
        await using var fileStream = new FileStream(fullPath, FileMode.Create, FileAccess.Write, FileShare.None);
        await responseStream.CopyToAsync(fileStream, ct);
        return true;
    }

    /// <summary>
    /// Requests all the given documents in one call and saves the response as a single zip archive;
    /// a null or empty list throws ArgumentException.
    /// </summary>
    public async Task<bool> DownloadMultipleDocumentsAsync(string accessToken, List<DocumentDownloadModel> documents, string downloadPath, CancellationToken ct = default)
    {
        await EnsureBaseUrlLoadedAsync(ct);
        if (documents == null || documents.Count == 0)
            throw new ArgumentException("Document list cannot be empty.", nameof(documents));
        if (string.IsNullOrWhiteSpace(downloadPath))
            throw new ArgumentException("Download path cannot be empty.", nameof(downloadPath));

        // Ensure the download directory exists
        Directory.CreateDirectory(downloadPath);

        var requestUri = $"{_baseUrl}api/workflow/{_clientType}/DownloadMultipleDocument";
        using var request = new HttpRequestMessage(HttpMethod.Post, requestUri);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        request.Content = JsonContent.Create(documents, options: _jsonOptions);
        using var response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
        if (!response.IsSuccessStatusCode)
        {
            return false;
        }

        // Save with an appropriate filename for multiple documents
        var fileName = $"Documents_{DateTime.Now:yyyyMMdd_HHmmss}.zip";
        // The name carries the local time to the second in yyyyMMdd_HHmmss form, so two calls in
        // the same second write the same file and the later one replaces it.
        var fullPath = Path.Combine(downloadPath, fileName);
        await using var responseStream = await response.Content.ReadAsStreamAsync(ct);
        await using var fileStream = new FileStream(fullPath, FileMode.Create, FileAccess.Write, FileShare.None);
        await responseStream.CopyToAsync(fileStream, ct);
        return true;
    }


}
