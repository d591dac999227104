/*
 * Links a captured file's GUID to its workflow's id and name.
 */
namespace Braravik.Common.Interfaces
{
    public interface IDocumentCapture
    {
        string WorkFlowId { get; set; }
        string FileNameGuid { get; set; }
        string WorkFlowName { get; set; }
    }
}
