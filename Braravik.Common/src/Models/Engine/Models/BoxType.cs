namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Represents the image box type.
    /// </summary>
    public enum BoxType
    {
        /// <summary>
        /// Aa barcode.
        /// </summary>
        Barcode,

        /// <summary>
        /// A logotype/company image.
        /// </summary>
        Logo,

        /// <summary>
        /// A big area
        /// </summary>
        BigArea,

        /// <summary>
        /// A line
        /// </summary>
        Line,

        /// <summary>
        /// Table cell box. Values are implicit, so new types belong after this one to keep stored
        /// ImageBox.Type values unchanged.
        /// </summary>
        TableCell
    }
}
