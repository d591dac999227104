namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Represents image's source where it was taken from. 
    /// </summary>
    public enum ImageSources
    {
        /// <summary>
        /// Value 0, so a default or uninitialised ImageSources field reads as Local.
        /// </summary>
        Local,

        /// <summary>
        /// Image processed via local or remote image processing service.
        /// </summary>
        ImageProcessing
    }
}
