/*
 * Describes one barcode-reading rule: which symbologies to look for, the metadata tag to fill,
 * optional split and exclude conditions with their flags, and which pages to scan.
 */
using Braravik.Common.Models;
using Braravik.Common.Models.Engine.Models;

namespace Braravik.Common.Interfaces
{
    public interface IBarcodeDetection
    {
        bool Auto { get; set; }
        BarcodeReaderFormat barcodeFormat { get; set; }
        string MetadataTag { get; set; }
        bool Split { get; set; }
        string SplitCondition { get; set; }
        bool Exclude { get; set; }
        string ExcludeCondition { get; set; }
        Pages Pages { get; set; }
        string? PageNumbers { get; set; }
    }
}
