/*
 * Flag sets choosing barcode symbologies to read or write; each bool enables one type.
 */
namespace Braravik.Common.Models.Engine.Models.BarcodeFormats
{
    public class BarcodeReaderFormat
    {
        public bool Datamatrix;
        public bool EanUpc;
        public bool Pdf417;
        public bool QrCode;

        /// <summary>
        /// New instances start with every flag false; this enables all four reader types.
        /// </summary>
        public void SetDefaults()
        {
            Datamatrix = true;
            EanUpc = true;
            Pdf417 = true;
            QrCode = true;
        }
    }

    public class BarcodeWriterFormat
    {
        public bool Barcode128;
        public bool DataMatrix;
        public bool QrCode;
        public bool Pdf417;
        public bool Upce;
        public bool Upca;
        public bool Itf;
        public bool Code39;
    }

}
