namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Image processing features.
    /// </summary>
    public enum ImageProcessingFeatures
    {
        /// <summary>
        /// Converts images to monochrome.
        /// </summary>
        Binarization = 1,

        /// <summary>
        /// Corrects the orientation of images.
        /// </summary>
        Orientation = 16,

        /// <summary>
        /// Corrects image rotation.
        /// </summary>
        Deskew = 32,

        /// <summary>
        /// Removes IDSpeckles from images.
        /// </summary>
        Denoise = 64,

        /// <summary>
        /// Smooths text edges.
        /// </summary>
        Smoothing = 128,

        /// <summary>
        /// Performs IDSpeckles removal (Polarus method).
        /// </summary>
        DotRemoval = 256,

        /// <summary>
        /// Inverts images.
        /// </summary>
        InvertText = 1024,

        /// <summary>
        /// Removes lines from images.
        /// </summary>
        LineRemoval = 2048
    }
}
