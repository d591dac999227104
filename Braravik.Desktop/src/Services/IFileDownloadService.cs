/*
 * Contract for saving one or several documents to a download path, reporting success as a bool,
 * with no access token argument.
 */
using Braravik.Desktop.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;
public interface IFileDownloadService
{
    Task<bool> DownloadAsync(DocumentDownloadModel document, string downloadPath);
    Task<bool> DownloadMultipleAsync(List<DocumentDownloadModel> document, string downloadPath);
}
