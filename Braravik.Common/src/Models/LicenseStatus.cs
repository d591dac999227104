/*
 * Validity states a license can have; None is the default.
 */
namespace Braravik.Common.Models
{
    public enum LicenseStatus
    {
        None,
        Valid,
        Expired,
        Expiering
    }
}
