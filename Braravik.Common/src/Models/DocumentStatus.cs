/*
 * Document processing states; ITaskFilter can filter on one of them.
 */
namespace Braravik.Common.Models;

public enum DocumentStatus
{
    Received,
    Pending,
    Processing,
    Uploaded,
    Failed,
}
