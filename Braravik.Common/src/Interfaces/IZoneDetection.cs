/*
 * One zone-reading rule: read kind, rectangle, target metadata tag and pages to apply it to.
 */
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface IZoneDetection
    {
        ZoneType ZoneType { get; set; }
        Zone Zone { get; set; }
        string MetadataTag { get; set; }
        Pages Pages { get; set; }
        string? PageNumbers { get; set; }
    }
}
