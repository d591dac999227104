/*
 * Groups parameter holders for two cleanup steps, line detection and dot removal, as nested
 * classes of public integer fields plus a background flag.
 */
namespace Braravik.Common.Models.Engine.Models
{
    public class ImageProcessingSettings
    {
        public class LineDetection
        {
            public int LineType;
            public int MinHeight;
            public int MinLength;
        }

        public class DotRemoval
        {
            public int MinWidth;
            public int MaxWidth;
            public int MinHeight;
            public int MaxHeight;
            public bool BackgroundWhite;
        }
    }
}
