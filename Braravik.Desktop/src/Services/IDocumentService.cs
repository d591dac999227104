/*
 * Contract for listing downloadable documents filtered by an allUser flag, with no token or
 * cancellation argument.
 */
using Braravik.Desktop.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;
public interface IDocumentService
{
    Task<IEnumerable<DocumentDownloadModel>> GetAvailableDocumentsAsync(bool allUser);
}
