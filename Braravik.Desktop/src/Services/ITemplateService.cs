/*
 * Contract for fetching the workflow templates and the questions of a chosen template id, with no
 * access token argument, unlike ICloudCaptureApi.GetTemplatesAsync.
 */
using Braravik.Desktop.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services;

public interface ITemplateService
{
    Task<IReadOnlyList<WorkFlowResponse>> GetTemplatesAsync(CancellationToken ct = default);
    Task<IReadOnlyList<QuestionModel>> GetTemplateQuestionsAsync(string templateId, CancellationToken ct = default);
}
