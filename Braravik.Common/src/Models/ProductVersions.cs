/*
 * Carries version strings for the product's components, each defaulting to empty rather than null.
 */
namespace Braravik.Common.Models
{
    public class ProductVersions
    {
        public string EccWebVersion { get; set; } = string.Empty;
        public string EccAuthVersion { get; set; } = string.Empty;
        public string EccServerVersion { get; set; } = string.Empty;
        public string BraravikEngineVersion { get; set; } = string.Empty;
    }
}
