namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// File formats.
    /// </summary>
    public enum DocumentType
    {
        /// <summary>
        /// Adobe PDF.
        /// </summary>
        Pdf,

        /// <summary>
        /// PDF file containing only images.
        /// </summary>
        pdfImage,

        /// <summary>
        /// TIFF file.
        /// </summary>
        Tiff,

        /// <summary>
        ///     Image files. Images must be on the local file system, existing publicly available on the internet, or currently
        ///     loaded in the DocumentImages collection.
        /// </summary>
        ImageFiles,

        /// <summary>
        /// Image data.
        /// </summary>
        ImageData,

        /// <summary>
        /// Word file.
        /// </summary>
        Word,

        /// <summary>
        /// Excel file.
        /// </summary>
        Excel,

        /// <summary>
        /// MS Office file.
        /// </summary>
        Office
    }
}
