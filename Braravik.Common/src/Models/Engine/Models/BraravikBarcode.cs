using System;
using System.Runtime.InteropServices;

namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// BraravikBarcode structure
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BraravikBarcode
    {
        /// <summary>
        /// The extracted value of a barcode.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public String Value;

        /// <summary>
        /// The barcode type.
        /// </summary>
        public BarcodeReaderFormat Type;

        /// <summary>
        /// The barcode bounding box.
        /// </summary>
        public BraravikBox Box;
    }
}
