/*
 * Rectangle X, Y, W, H measured against an image of size ImageW by ImageH.
 */
namespace Braravik.Common.Models
{
    public class Zone
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double W { get; set; }
        public double H { get; set; }
        public double ImageW { get; set; }
        public double ImageH { get; set; }
    }
}
