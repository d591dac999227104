/*
 * Fetches a picklist's items from the cloud API with the current access token.
 */
using Braravik.Desktop.Models;
using Braravik.Desktop.Storage;

namespace Braravik.Desktop.Services;

public class PicklistService : IPicklistService
{
    private readonly ICloudCaptureApi _api;
    private readonly IAuthService _auth;

    public PicklistService(ICloudCaptureApi api, IAuthService auth)
    {
        _api = api;
        _auth = auth;
    }

    public async Task<IReadOnlyList<string>> GetItemsAsync(string picklistId, CancellationToken ct = default)
    {
        var accessToken = await GetAccessTokenAsync(ct);
        return await _api.GetPickListItemAsync(picklistId,accessToken, ct);
    }

    /// <summary>
    /// With no stored tokens this returns an empty string, so the request still goes out with an
    /// empty Bearer value.
    /// </summary>
    private async Task<string> GetAccessTokenAsync(CancellationToken ct)
    {
        var tokens = await _auth.GetTokensAsync();
        if (tokens == null)
            return "";
        return tokens.Token;
    }

}
