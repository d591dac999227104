/*
 * Describes a saved connection: identity and audit fields, flags, colour tag, roles, connector
 * type with key/value properties, and an optional default folder and file name, each paired with a
 * flag for whether it may be modified; AccessGroup may be null.
 */
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface IConnection
    {
        string Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string? CreatedBy { get; set; }
        DateTime? CreatedOn { get; set; }
        string? ModifiedBy { get; set; }
        DateTime? ModifiedOn { get; set; }
        bool IsEnabled { get; set; }
        bool IsFavorite { get; set; }
        ColorTags ColorTag { get; set; }
        List<UserType> UserType { get; set; }
        bool CanFolderModified { get; set; }
        string? DestinationFolder { get; set; }
        bool CanFileNameModified { get; set; }
        string? FileName { get; set; }
        ConnectorTypes ConnectorType { get; set; }
        Dictionary<string,string> ConnectorProperties { get; set; }
        List<string>? AccessGroup { get; set; }
    }
}
