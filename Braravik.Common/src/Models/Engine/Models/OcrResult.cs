namespace Braravik.Common.Models.Engine.Models
{
    public class OcrResult
    {
        /// <summary>
        /// Zero-based index of the input document.
        /// </summary>
        public int DocumentIndex; //  This value would be 0 for the first document, 1 for the second and so on for each input document.
        public int PageNo;
        public string XmlText;
        public string PureText;
        /// <summary>
        /// A nonzero value means the page was rotated by that many degrees.
        /// </summary>
        public int RotationAngle; // This is the angle that the page was rotated; In self-check other than 0 = incorrectly rotated
        public bool IsTable;// True: is table (tablespace rate taken into account), False: is not a table
        /// <summary>
        /// Pixel sizes used to place zones on the digital output per page.
        /// </summary>
        public int Height; // Pixel image height dijital çiktiyi sayfaya göre zonelama yapmak için!
        public int Width; // Pixel image width
        public List<ImageBox> ImageBoxes;
    }
}
