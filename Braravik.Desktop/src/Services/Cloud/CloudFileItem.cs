namespace Braravik.Desktop.Services.Cloud;

/// <summary>
/// A file or folder in cloud storage, as the picker lists it.
/// </summary>
public class CloudFileItem
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public bool IsFolder { get; set; }
}
