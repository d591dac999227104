/*
 * Maps a zone given in original-image coordinates onto a raster of possibly different size,
 * yielding integer crop values. The constructor makes the raster size equal the original, so until
 * the internal raster fields change, each crop value is just the zone value rounded.
 */
namespace Braravik.Common.Models.Engine.Models
{
    public class ZoneImage
    {
        public double OriginalImageWidth;
        public double OriginalImageHeight;
        public double ZoneX;
        public double ZoneY;
        public double ZoneWidth;
        public double ZoneHeight;
        internal double RasterWidth;
        internal double RasterHeight;

        public ZoneImage(double zoneX, double zoneY, double zoneWidth, double zoneHeight, double originalImageWidth, double originalImageHeight)
        {
            this.ZoneX = zoneX;
            this.ZoneY = zoneY;
            this.ZoneWidth = zoneWidth;
            this.ZoneHeight = zoneHeight;

            this.OriginalImageWidth = originalImageWidth;
            this.OriginalImageHeight = originalImageHeight;

            this.RasterWidth = originalImageWidth;
            this.RasterHeight = originalImageHeight;
        }

        internal int CropX
        {
            get
            {
                // Example: original width 2480 and raster 1240 give ratio 2, so ZoneX 600 crops at
                // 300. Convert.ToInt32 rounds halves to even, so 300.5 becomes 300.
                double ratio = OriginalImageWidth / RasterWidth;
                return Convert.ToInt32(ZoneX / ratio);
            }
        }

        internal int CropY
        {
            get
            {
                // Vertical values use the height ratio and horizontal ones the width ratio, so
                // each axis scales independently.
                double ratio = OriginalImageHeight / RasterHeight;
                return Convert.ToInt32(ZoneY / ratio);
            }
        }

        internal int CropWidth
        {
            get
            {
                double ratio = OriginalImageWidth / RasterWidth;
                return Convert.ToInt32(ZoneWidth / ratio);
            }
        }

        internal int CropHeight
        {
            get
            {
                double ratio = OriginalImageHeight / RasterHeight;
                return Convert.ToInt32(ZoneHeight / ratio);
            }
        }
    }
}
