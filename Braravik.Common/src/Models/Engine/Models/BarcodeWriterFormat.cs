/*
 * Lists the barcode symbologies available for writing, each tagged with a human-readable
 * Description name.
 */
using System.ComponentModel;

namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Represents one dimensional and two dimensional code types.
    /// </summary>
    public enum BarcodeWriterFormat
    {
        /// <summary>
        /// Values are implicit, from Codabar at 0 to UPCE at 12. They differ from
        /// BarcodeReaderFormat, where Codabar is 1, so a plain cast between the two enums
        /// mismatches.
        /// </summary>
        [Description("Codabar")]
        Codabar,

        [Description("Code 39")]
        Code39,

        [Description("Code 93")]
        Code93,

        [Description("Code 128")]
        Code128,

        [Description("Datamatrix")]
        DataMatrix,

        [Description("EAN 8")]
        EAN8,

        [Description("EAN 13")]
        EAN13,

        [Description("Code Interleaved 2 of 5")]
        Interleaved2Of5,

        /// <summary>
        /// Msi has no same-named member in BarcodeReaderFormat.
        /// </summary>
        [Description("MSI")]
        Msi,

        [Description("PDF 417")]
        PDF417,

        [Description("QR Code")]
        QRCode,

        [Description("UPCA")]
        UPCA,

        [Description("UPCE")]
        UPCE
    }
}
