/*
 * Carries the settings of one template question so it can be shown and answered. Only DefaultValue
 * notifies bindings, so an answer set from code appears at once. The other properties raise
 * nothing, so changing them after binding leaves a bound view showing old values.
 */
using System.Collections.ObjectModel;
using Braravik.Common.Interfaces;
using Braravik.Common.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Braravik.Desktop.Models;

/// <summary>
/// A template's question; DefaultValue holds the answer the user edits, and PicklistItems the
/// choices loaded for PicklistId.
/// </summary>
public class QuestionModel : ObservableObject, IQuestion
{
    public string TagName { get; set; } = string.Empty;
    public string Question { get; set; } = string.Empty;
    public string Tooltip { get; set; } = string.Empty;

    private string _defaultValue = string.Empty;
    public string DefaultValue
    {
        get => _defaultValue;
        set => SetProperty(ref _defaultValue, value);
    }

    public bool HideDefaultValue { get; set; }
    public string Regex { get; set; } = string.Empty;
    public string Sample { get; set; } = string.Empty;
    public Braravik.Common.Models.QuestionType QuestionType { get; set; }
    public QuestionDataType QuestionDataType { get; set; }
    public int? MinimumSize { get; set; }
    public int? MaximumSize { get; set; }
    public bool IsRequired { get; set; }
    public string? PicklistId { get; set; }
    /// <summary>
    /// The property cannot be replaced, only its contents changed; ObservableCollection tells bound
    /// lists about each choice added or cleared.
    /// </summary>
    public ObservableCollection<string> PicklistItems { get; } = new();
}
