/*
 * Browses and fetches Google Drive files. SignInAsync must succeed first: it gets a user
 * credential, cached on disk under local application data, and builds the DriveService. Until then
 * the Drive property makes listing and downloading throw InvalidOperationException. SignOutAsync
 * revokes the token, clears the cache and drops the service, so those calls fail again until the
 * next sign-in.
 */
using System.IO;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using Google.Apis.Util.Store;

namespace Braravik.Desktop.Services.Cloud;

/// <summary>
/// Google Drive through Google.Apis.Drive.v3, signed in as an installed app with
/// AppSettings.GoogleClientId and GoogleClientSecret.
/// </summary>
public class GoogleDriveCloudProvider : ICloudProvider
{
    private const string FolderMimeType = "application/vnd.google-apps.folder";

    private readonly ISettingsService _settings;
    private readonly string _tokenFolder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Braravik.Desktop", "GoogleDrive");
    private UserCredential? _credential;
    private DriveService? _drive;

    public GoogleDriveCloudProvider(ISettingsService settings)
    {
        _settings = settings;
    }

    public string Name => "Google Drive";

    public async Task<bool> SignInAsync(CancellationToken ct = default)
    {
        try
        {
            var settings = _settings.Current;
            // The scope is read-only, so files can be listed and downloaded but not changed. The
            // FileDataStore lets a later run reuse the saved token instead of asking again.
            _credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                new ClientSecrets { ClientId = settings.GoogleClientId, ClientSecret = settings.GoogleClientSecret },
                new[] { DriveService.Scope.DriveReadonly },
                "user",
                ct,
                new FileDataStore(_tokenFolder, true));
            _drive = new DriveService(new BaseClientService.Initializer
            {
                HttpClientInitializer = _credential,
                ApplicationName = "Braravik Desktop"
            });
            return true;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Any failure other than cancellation becomes false for the caller to report;
            // cancellation still propagates.
            return false;
        }
    }

    public async Task SignOutAsync()
    {
        if (_credential != null)
            await _credential.RevokeTokenAsync(CancellationToken.None);
        // The disk store is cleared even when this run loaded no credential, so a token saved by
        // an earlier run is removed too.
        await new FileDataStore(_tokenFolder, true).ClearAsync();
        _drive?.Dispose();
        _drive = null;
        _credential = null;
    }

    public async Task<IReadOnlyList<CloudFileItem>> GetChildrenAsync(string? folderId = null, CancellationToken ct = default)
    {
        var drive = Drive;
        var items = new List<CloudFileItem>();
        string? pageToken = null;
        do
        {
            var request = drive.Files.List();
            // With no folderId the query lists the Drive root; trashed items are left out.
            request.Q = $"'{folderId ?? "root"}' in parents and trashed = false";
            request.Fields = "nextPageToken, files(id, name, mimeType)";
            request.PageToken = pageToken;
            var page = await request.ExecuteAsync(ct);
            // Only Drive's folder MIME type marks a folder; every other item counts as a file.
            items.AddRange(page.Files.Select(f => new CloudFileItem { Id = f.Id, Name = f.Name, IsFolder = f.MimeType == FolderMimeType }));
            pageToken = page.NextPageToken;
        } while (pageToken != null);
        return items;
    }

    public async Task<string> DownloadAsync(string fileId, string fileName, CancellationToken ct = default)
    {
        var folder = Path.Combine(Path.GetTempPath(), "BraravikCloud");
        Directory.CreateDirectory(folder);
        // Path.GetFileName drops any directory parts of the name. File.Create overwrites an
        // earlier download with the same name in the shared temp folder.
        var path = Path.Combine(folder, Path.GetFileName(fileName));
        await using (var file = File.Create(path))
        {
            var progress = await Drive.Files.Get(fileId).DownloadAsync(file, ct);
            // The download reports failure through its progress result rather than by throwing, so
            // the exception is rethrown here; the partly written file stays on disk.
            if (progress.Exception != null)
                throw progress.Exception;
        }
        return path;
    }

    private DriveService Drive => _drive ?? throw new InvalidOperationException("Sign in to Google Drive first.");
}
