/*
 * Supplies folder names, the OCR language path, accepted file extensions and a placeholder marker
 * as static values, and once before first use rebases the folder names under the PR_STORAGE
 * environment variable when it holds a value.
 */
namespace Braravik.Common.Constants
{
    public class BraravikConstants
    {
        /// <summary>
        /// Though readonly, these fields can still be reassigned in the static constructor, which
        /// is where the rebasing happens.
        /// </summary>
        public static readonly string DocumentStoreFolder = "WorkFlowDocument"; 
        public static readonly string DocumentToDownload = "DocumentToDownload";
        public static readonly string TempFolder = "TempFolder";
        public static readonly string TokenCache = "TokenCache";
        public static readonly string MetadataXmlElement = "metadata";
        public static readonly string OcrLanguagePath = "\\BraravikOcr";
        public static readonly string[] SupportedDocument = new string[] { ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".tif", ".tiff", ".jpg", ".jpeg", ".png", ".bmp", ".ps" };
        public static readonly string ConnectionResolve = "[TOBERESOLVED]";

        static BraravikConstants()
        {
            // Null and empty are treated alike: then only TempFolder moves, under the application
            // base directory.
            var globalPath = Environment.GetEnvironmentVariable("PR_STORAGE") ?? string.Empty;

            if (!string.IsNullOrEmpty(globalPath))
            {
                DocumentStoreFolder = Path.Combine(globalPath, DocumentStoreFolder);

                DocumentToDownload = Path.Combine(globalPath, DocumentToDownload);

                TempFolder = Path.Combine(globalPath, TempFolder);

                TokenCache = Path.Combine(globalPath, TokenCache);
            }
            else
            {
                TempFolder = Path.Combine(AppContext.BaseDirectory, TempFolder);
            }
        }
    }
}
