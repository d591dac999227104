/*
 * Destination kinds for connections; IConnection and ITaskFilter use them.
 */
namespace Braravik.Common.Models;

public enum ConnectorTypes
{
    Download,
    SharePoint,
    Others,
    NotFound,
    Kcim,
    GDrive,
    Dropbox
}
