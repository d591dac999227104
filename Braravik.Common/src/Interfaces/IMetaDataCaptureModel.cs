/*
 * Carries the tag-to-value metadata captured for one file, with its workflow and file GUID.
 */
namespace Braravik.Common.Interfaces
{
    public interface IMetaDataCaptureModel
    {
        string WorkFlowId { get; set; }
        string WorkFlowName { get; set; }
        string FileNameGuid { get; set; }
        string FileName { get; set; }
        Dictionary<string, string> MetaData { get; set; }
    }
}
