namespace Braravik.Desktop.Models;

/// <summary>
/// A capture template as the service lists it, with the questions answered on upload.
/// </summary>
public class WorkFlowResponse
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public List<QuestionModel> WorkflowQuestions { get; set; } = new();
}
