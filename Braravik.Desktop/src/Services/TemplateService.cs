/*
 * Serves workflow templates from the cloud API and fetches the current access token before each
 * call.
 */
using Braravik.Desktop.Models;
using Braravik.Desktop.Storage;
using Microsoft.Extensions.Configuration;

namespace Braravik.Desktop.Services;

public class TemplateService : ITemplateService
{
    private readonly ICloudCaptureApi _api;
    private readonly IAuthService _auth;

    public TemplateService(ICloudCaptureApi api, IAuthService auth)
    {
        _api = api;
        _auth = auth;
    }
    public async Task<IReadOnlyList<WorkFlowResponse>> GetTemplatesAsync(CancellationToken ct = default)
    {
        var accessToken = await GetAccessTokenAsync(ct);
        return await _api.GetTemplatesAsync(accessToken,ct);
    }
    public async Task<IReadOnlyList<QuestionModel>> GetTemplateQuestionsAsync(string templateId, CancellationToken ct = default)
    {
        await GetAccessTokenAsync(ct);
        return null;
    }
    /// <summary>
    /// An empty string stands for no stored tokens; the API call then goes out with an empty Bearer
    /// value rather than failing here.
    /// </summary>
    private async Task<string> GetAccessTokenAsync(CancellationToken ct)
    {
        var tokens = await _auth.GetTokensAsync();
        if (tokens == null)
            return "";
        return tokens.Token;
    }
}
