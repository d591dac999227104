/*
 * Contract for a cloud storage source that the user signs in to and out of, browses one folder at
 * a time, and downloads files from by id and name, getting a string back for each download.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services.Cloud;

public interface ICloudProvider
{
    string Name { get; }
    Task<bool> SignInAsync(CancellationToken ct = default);
    Task SignOutAsync();

    Task<IReadOnlyList<CloudFileItem>> GetChildrenAsync(string? folderId = null, CancellationToken ct = default);

    Task<string> DownloadAsync(string fileId, string fileName, CancellationToken ct = default);
}
