namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// One dimensional and Two dimensional barcode types
    /// </summary>
    public enum BarcodeReaderFormat
    {
        /// <summary>
        /// Values are implicit and follow declaration order; the enum is marshalled inside
        /// BraravikBarcode, so inserting or reordering members shifts every later value.
        /// </summary>
        Aztec,

        Codabar,

        Code11,

        Code39,

        Code93,

        Code128,

        DataBar,

        DataBarExpanded,

        DataBarExpandedStacked,

        DataBarStacked,

        DataMatrix,

        EAN8,

        EAN13,

        Interleaved2Of5,

        MaxiCode,

        MicroQRCode,

        PDF417,

        QRCode,

        UPCA,

        UPCE,

        /// <summary>
        /// None barcode format.
        /// </summary>
        None
    }
}
