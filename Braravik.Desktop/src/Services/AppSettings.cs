/*
 * Holds the app's settings as plain properties. Only AutoDownload raises PropertyChanged, so a
 * view bound to any other property is not told when code changes it.
 */
using System.ComponentModel;

namespace Braravik.Desktop.Services;

public class AppSettings : INotifyPropertyChanged
{
    public bool RemoveAfterUpload { get; set; }
    public string DefaultDocumentFolder { get; set; }

    private bool _autoDownload;
    public bool AutoDownload
    {
        get => _autoDownload;
        set
        {
            // The event is raised only when the value actually differs, so assigning the same
            // value twice notifies once.
            if (_autoDownload != value)
            {
                _autoDownload = value;
                OnPropertyChanged(nameof(AutoDownload));
            }
        }
    }
    public string DefaultDownloadFolder { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public string GraphClientId { get; set; }
        = "00000000-0000-0000-0000-000000000000";

    public string GoogleClientId { get; set; } = string.Empty;
    public string GoogleClientSecret { get; set; } = string.Empty;
}
