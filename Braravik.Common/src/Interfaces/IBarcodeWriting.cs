/*
 * Describes one barcode to stamp: symbology, value, placement zone and target pages.
 */
using Braravik.Common.Models;
using Braravik.Common.Models.Engine.Models;

namespace Braravik.Common.Interfaces
{
    public interface IBarcodeWriting
    {
        BarcodeWriterFormat BarcodeType { get; set; }
        string BarcodeValue { get; set; }
        Zone Zone { get; set; }
        Pages Pages { get; set; }
        string? PageNumbers { get; set; }
    }
}
