/*
 * Describes a full document workflow: identity, audit fields, flags, organisation, roles, colour
 * tag and icon; the per-document processing settings, namely OCR language, output type with PDF/A
 * level and password, keyword and regex redaction lists for masking or highlighting in a colour
 * held as an int, auto-correct and image-processing steps; and finally the user questions, barcode
 * and zone rules, output connections and scan settings.
 */
using Braravik.Common.Models;
using Braravik.Common.Models.Engine.Models;

namespace Braravik.Common.Interfaces
{
    public interface IWorkFlow
    { 
        string Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string? CreatedBy { get; set; }
        DateTime? CreatedOn { get; set; }
        string? ModifiedBy { get; set; }
        DateTime? ModifiedOn { get; set; }
        bool IsFavorite { get; set; }
        bool IsEnabled { get; set; }
        string? OrganizationId { get; set; }
        List<UserType> UserType { get; set; }
        ColorTags ColorTag { get; set; }
        string Type { get; set; }
        byte[] IconSources { get; set; }
        OcrLanguage OcrLanguage { get; set; }
        DocumentType OutputType { get; set; }
        PdfAConformanceLevel PdfAConformanceLevel { get; set; }
        string DocumentPassword { get; set; }
        List<string> KeywordRedactionMasking { get; set; }
        List<string> KeywordRedactionHighlight { get; set; }
        List<string> RegexRedactionMasking { get; set; }
        List<string> RegexRedactionHighlight { get; set; }
        int HighLightColor { get; set; }
        bool AutoCorrect { get; set; }
        List<ImageProcessingFeatures> ImageProcessingFeatures { get; set; }
        /// <summary>
        /// Nested rules are typed as interfaces, so any implementation of each can be stored in
        /// these lists.
        /// </summary>
        List<IQuestion> WorkflowQuestions { get; set; }
        List<IBarcodeDetection> BarcodeDetections { get; set; }
        List<IZoneDetection> ZoneDetections { get; set; }
        List<IBarcodeWriting> BarcodeWritings { get; set; }
        List<IWorkFlowConnection> Connections { get; set; } 
        ScanSetting ScanSetting { get; set; }
        List<string>? AccessGroup { get; set; }
    }
}
