using System.Runtime.InteropServices;

namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// BraravikBarcodeReadOptions structure
    /// </summary>
    /// <exclude />
    [StructLayout(LayoutKind.Sequential)]
    public struct BraravikBarcodeReadOptions
    {
        /// <summary>
        /// One of <see cref="BarcodeReaderFormat"/> enum
        /// </summary>
        public BarcodeReaderFormat Symbology;

        /// <summary>
        /// minimal length of barcode string
        /// </summary>
        public int MinimumStringLength;

        /// <summary>
        ///  maximal length of barcode string
        /// </summary>
        public int MaximumStringLength;
    }
}
