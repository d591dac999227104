/*
 * Describes a named picklist: identity, active and favourite flags, audit fields, roles, colour
 * tag and access groups, plus the string items it offers; IQuestion refers to one through
 * PicklistId.
 */
using System.Collections.ObjectModel;
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface IPicklist
    {
        string Id { get; set; }
        bool IsActive { get; set; }
        bool IsFavorite { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string? CreatedBy { get; set; }
        DateTime? CreatedOn { get; set; }
        string? ModifiedBy { get; set; }
        DateTime? ModifiedOn { get; set; }
        List<UserType> UserType { get; set; }
        ColorTags ColorTag { get; set; }
        List<string> AccessGroup { get; set; }
        Collection<string> PickListItems { get; set; }
    }
}
