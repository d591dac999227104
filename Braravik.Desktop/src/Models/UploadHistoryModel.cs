/*
 * Plain data for the outcome of one upload attempt. Its properties raise no change notifications,
 * so a bound row will not update if they change later.
 */
namespace Braravik.Desktop.Models;

/// <summary>
/// One row of the upload history.
/// </summary>
public class UploadHistoryModel
{
    public int Id { get; set; }
    public string FileName { get; set; } = string.Empty;
    public string TemplateName { get; set; } = string.Empty;
    public DateTime UploadedAt { get; set; }
    public string Status { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;
    public bool IsAutomatic { get; set; }
}
