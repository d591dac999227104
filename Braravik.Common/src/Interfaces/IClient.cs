/*
 * Describes a registered client: identity and audit fields, enabled and favourite flags, roles,
 * client type, ids of templates it uses, its IP address, access groups and raw icon bytes.
 */
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface IClient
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
        List<UserType> UserType { get; set; }
        ClientType ClientType { get; set; }
        List<string> TemplatesId { get; set; }
        string ClientIp { get; set; }
        List<string> AccessGroup { get; set; }
        byte[] IconSources { get; set; }
    }
}
