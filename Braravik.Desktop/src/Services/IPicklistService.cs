/*
 * Contract for fetching a picklist's string items by id, the token-free counterpart of
 * ICloudCaptureApi.GetPickListItemAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;

public interface IPicklistService
{
    Task<IReadOnlyList<string>> GetItemsAsync(string picklistId, CancellationToken ct = default);
}
