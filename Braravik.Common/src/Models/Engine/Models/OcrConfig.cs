namespace Braravik.Common.Models.Engine.Models
{
    public class OcrConfig
    {
        /// <summary>
        /// Defaults are set in the constructor: XML and JPG output on, extra processing off.
        /// </summary>
        public bool IsXml;
        public bool SaveJpg;
        public bool ImageProcessing;
        public bool ExtractImages; // True Image by image OCR split for each image
        public bool IsXmlByWord; // True XML by word OCR with position

        public OcrConfig()
        {
            IsXml = true;
            SaveJpg = true;
            ImageProcessing = false;
            ExtractImages = false;
            IsXmlByWord = false;
        }
    }
}
