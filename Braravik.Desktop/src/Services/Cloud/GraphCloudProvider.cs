/*
 * Browses and downloads OneDrive files by calling Microsoft Graph's REST endpoints directly
 * through the shared HttpClient. Every request goes through SendAsync, which attaches a token from
 * GetAccessTokenAsync. Only SignInAsync allows the browser sign-in, so listing or downloading
 * before any sign-in throws InvalidOperationException. Listings follow Graph's next links until
 * the last page.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using Microsoft.Identity.Client;

namespace Braravik.Desktop.Services.Cloud;

/// <summary>
/// OneDrive through Microsoft Graph's REST API, signed in with MSAL as a public client for
/// AppSettings.GraphClientId.
/// </summary>
public class GraphCloudProvider : ICloudProvider
{
    private const string GraphBase = "https://graph.microsoft.com/v1.0/me/drive/";
    /// <summary>
    /// This scope is read-only: the app can list and download files but cannot change them.
    /// </summary>
    private static readonly string[] Scopes = { "Files.Read" };

    private readonly HttpClient _http;
    private readonly ISettingsService _settings;
    private IPublicClientApplication? _msal;

    public GraphCloudProvider(HttpClient http, ISettingsService settings)
    {
        _http = http;
        _settings = settings;
    }

    public string Name => "OneDrive";

    /// <summary>
    /// The client is built on first use, so a client id changed in settings afterwards is not
    /// picked up by this instance.
    /// </summary>
    private IPublicClientApplication Msal => _msal ??= PublicClientApplicationBuilder
        .Create(_settings.Current.GraphClientId)
        .WithAuthority(AadAuthorityAudience.AzureAdAndPersonalMicrosoftAccount)
        .WithRedirectUri("http://localhost")
        .Build();

    public async Task<bool> SignInAsync(CancellationToken ct = default)
    {
        try
        {
            await GetAccessTokenAsync(interactive: true, ct);
            return true;
        }
        catch (MsalException)
        {
            // Only MSAL failures become false; any other exception reaches the caller.
            return false;
        }
    }

    public async Task SignOutAsync()
    {
        // Removing every cached account leaves the next silent request with no account, so calls
        // fail until a new sign-in.
        foreach (var account in await Msal.GetAccountsAsync())
            await Msal.RemoveAsync(account);
    }

    public async Task<IReadOnlyList<CloudFileItem>> GetChildrenAsync(string? folderId = null, CancellationToken ct = default)
    {
        var items = new List<CloudFileItem>();
        string? url = folderId == null
            ? GraphBase + "root/children"
            : GraphBase + $"items/{Uri.EscapeDataString(folderId)}/children";

        // Graph pages long listings; each page names the next one.
        while (url != null)
        {
            using var response = await SendAsync(url, ct);
            using var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync(ct));
            foreach (var item in json.RootElement.GetProperty("value").EnumerateArray())
            {
                // Graph gives folders a folder facet, so the presence of that property alone
                // decides IsFolder.
                items.Add(new CloudFileItem
                {
                    Id = item.GetProperty("id").GetString()!,
                    Name = item.GetProperty("name").GetString()!,
                    IsFolder = item.TryGetProperty("folder", out _)
                });
            }
            // The next link is a complete URL and is used as it is; when it is missing the loop
            // ends.
            url = json.RootElement.TryGetProperty("@odata.nextLink", out var next) ? next.GetString() : null;
        }
        return items;
    }

    public async Task<string> DownloadAsync(string fileId, string fileName, CancellationToken ct = default)
    {
        using var response = await SendAsync(GraphBase + $"items/{Uri.EscapeDataString(fileId)}/content", ct);
        var folder = Path.Combine(Path.GetTempPath(), "BraravikCloud");
        Directory.CreateDirectory(folder);
        // Path.GetFileName strips directory parts, and an earlier download with the same name is
        // overwritten.
        var path = Path.Combine(folder, Path.GetFileName(fileName));
        await using var file = File.Create(path);
        await response.Content.CopyToAsync(file, ct);
        return path;
    }

    private async Task<HttpResponseMessage> SendAsync(string url, CancellationToken ct)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await GetAccessTokenAsync(interactive: false, ct));
        // ResponseHeadersRead returns as soon as the headers arrive, so the body can be streamed
        // by the caller. A status other than success throws HttpRequestException before any body
        // is read.
        var response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct);
        response.EnsureSuccessStatusCode();
        return response;
    }

    /// <summary>
    /// The cached account's token; the browser sign-in only when asked for and needed.
    /// </summary>
    private async Task<string> GetAccessTokenAsync(bool interactive, CancellationToken ct)
    {
        // Only the first cached account is tried.
        var account = (await Msal.GetAccountsAsync()).FirstOrDefault();
        try
        {
            if (account != null)
                return (await Msal.AcquireTokenSilent(Scopes, account).ExecuteAsync(ct)).AccessToken;
        }
        catch (MsalUiRequiredException) when (interactive)
        {
        }
        // Reached when there is no cached account, or when a silent request needed user
        // interaction and interactive was true. With interactive false, that
        // MsalUiRequiredException is not caught by the filter and propagates.
        if (!interactive)
            throw new InvalidOperationException("Sign in to OneDrive first.");
        // Turning off the embedded web view sends sign-in through the system browser, which comes
        // back to the localhost redirect URI set on the client.
        return (await Msal.AcquireTokenInteractive(Scopes).WithUseEmbeddedWebView(false).ExecuteAsync(ct)).AccessToken;
    }
}
