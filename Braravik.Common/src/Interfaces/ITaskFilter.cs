/*
 * Filter criteria for tasks by user, template, date range, status and connector; every field is
 * nullable.
 */
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface ITaskFilter
    {
        string? UserName { get; set; }
        string? Template { get; set; }
        DateTime? FromDate { get; set; }
        DateTime? ToDate { get; set; }
        DocumentStatus? Status { get; set; }
        ConnectorTypes? Connector { get; set; }
    }
}
