namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Supported pixel depths when saving images. 
    /// </summary>
    public enum ImageDepth
    {
        /// <summary>
        /// 24 bit pixel depth.
        /// </summary>
        Bits24,

        /// <summary>
        /// 8 bit pixel depth.
        /// </summary>
        Bits8
    }
}
