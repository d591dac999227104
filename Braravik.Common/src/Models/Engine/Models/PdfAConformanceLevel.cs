using System.ComponentModel;

namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Supported PDF/A conformance levels.
    /// </summary>
    public enum PdfAConformanceLevel
    {
        /// <summary>
        /// PDF/A compatibility disabled.
        /// </summary>
        [Description("None")]
        None,

        /// <summary>
        /// PDF/A-1A conformance level. Requires text being added to the document.
        /// </summary>
        [Description("PDF/A-1A")]
        PdfA1A,

        /// <summary>
        /// PDF/A-1B conformance level.
        /// </summary>
        [Description("PDF/A-1B")]
        PdfA1B,

        /// <summary>
        /// PDF/A-2A conformance level.
        /// </summary>
        [Description("PDF/A-2A")]
        PdfA2A,

        /// <summary>
        /// PDF/A-2B conformance level.
        /// </summary>
        [Description("PDF/A-2B")]
        PdfA2B,

        /// <summary>
        /// PDF/A-2U conformance level.
        /// </summary>
        [Description("PDF/A-2U")]
        PdfA2U,

        /// <summary>
        /// PDF/A-3A conformance level.
        /// </summary>
        [Description("PDF/A-3A")]
        PdfA3A,

        /// <summary>
        /// PDF/A-3B conformance level.
        /// </summary>
        [Description("PDF/A-3B")]
        PdfA3B,

        /// <summary>
        /// PDF/A-3U conformance level.
        /// </summary>
        [Description("PDF/A-3U")]
        PdfA3U
    }
}
