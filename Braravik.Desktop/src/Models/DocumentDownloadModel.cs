/*
 * Holds one downloadable document's details as plain properties. Only IsSelected and IsDownloaded
 * raise change notifications, because a list row changes those two after it is shown.
 */
using Braravik.Common.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Braravik.Desktop.Models;

/// <summary>
/// A document offered for download, with the row's selection and downloaded mark.
/// </summary>
public class DocumentDownloadModel : ObservableObject, IDocumentDownloadModel
{
    public string FileName { get; set; } = string.Empty;
    public string UserLevel { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string TemplateName { get; set; } = string.Empty;
    public DateTime DateTime { get; set; }

    private bool _isSelected;
    public bool IsSelected
    {
        get => _isSelected;
        // SetProperty raises PropertyChanged only when the value differs, so setting the same mark
        // again notifies nobody.
        set => SetProperty(ref _isSelected, value);
    }

    private bool _isDownloaded;
    public bool IsDownloaded
    {
        get => _isDownloaded;
        set => SetProperty(ref _isDownloaded, value);
    }
}
