/*
 * Attaches a saved connection by id to a workflow, with its own modifiable-flagged folder and file
 * name, connector properties and the action taken when the target file exists.
 */
using System.Collections.Generic;
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface IWorkFlowConnection
    {
        string ConnectionId { get; set; }
        bool CanFolderModified { get; set; }
        string? DestinationFolder { get; set; }
        bool CanFileNameModified { get; set; }
        string? FileName { get; set; }
        IDictionary<string, string> ConnectorProperties { get; set; }
        FileExistsAction fileExistsAction { get; set; }
    }
}
