/*
 * Describes one prompt: the metadata tag its answer fills, wording, tooltip, a hideable default, a
 * validation regex with sample, type, data type, optional size limits, required flag and optional
 * picklist id.
 */
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface IQuestion
    {
        string TagName { get; set; }
        string Question { get; set; }
        string Tooltip { get; set; }
        string DefaultValue { get; set; }
        bool HideDefaultValue { get; set; }
        string Regex { get; set; }
        string Sample { get; set; }
        QuestionType QuestionType { get; set; }
        QuestionDataType QuestionDataType { get; set; }
        int? MinimumSize { get; set; }
        int? MaximumSize { get; set; }
        bool IsRequired { get; set; }
        string? PicklistId { get; set; }
    }
}
