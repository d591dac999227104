namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// The image box structure.
    /// </summary>
    public struct ImageBox
    {
        /// <summary>
        /// The min x-coordinate.
        /// </summary>
        public int MinX;

        /// <summary>
        /// The max x-coordinate.
        /// </summary>
        public int MaxX;

        /// <summary>
        /// The min y-coordinate.
        /// </summary>
        public int MinY;

        /// <summary>
        /// The max y-coordinate.
        /// </summary>
        public int MaxY;

        /// <summary>
        /// The <see cref="BoxType"/> of image box.
        /// </summary>
        public BoxType Type;
    }
}
