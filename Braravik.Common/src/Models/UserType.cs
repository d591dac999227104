/*
 * Roles used in the UserType lists of clients, connections, workflows and picklists.
 */
namespace Braravik.Common.Models;

public enum UserType
{
    Owner,
    Admin,
    Users
}
