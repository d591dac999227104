/*
 * Uploads one file to the cloud API using the current access token. Tokens are fetched first. If
 * none are available it returns false without calling the API, and a null token string is passed
 * on as empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Braravik.Desktop.ViewModels;

namespace Braravik.Desktop.Services
{
    public class UploadService : IUploadService
    {
        private readonly ICloudCaptureApi _api;
        private readonly IAuthService _auth;

        public UploadService(ICloudCaptureApi api, IAuthService auth)
        {
            _api = api;
            _auth = auth;
        }

        public async Task<bool> UploadFileAsync(
            string templateId,
            string templateName,
            Dictionary<string, string> answers,
            string filePath,
            CancellationToken ct = default)
        {
            // The token is fetched on each upload, so the current value is used rather than one
            // kept by this class.
            var tokens = await _auth.GetTokensAsync(ct);
            if (tokens == null) return false;

            return await _api.UploadFileAsync(
                tokens.Token ?? string.Empty,
                templateId,
                templateName,
                answers,
                filePath,
                ct);
        }
    }
}
