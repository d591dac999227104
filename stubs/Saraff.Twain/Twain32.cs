// Stands in for the TWAIN library (Saraff.Twain), which NuGet does not serve. It plays a scanner:
// Acquire hands over, one EndXfer per page, the image files of the folder that the environment
// variable TWAIN_STANDIN_FOLDER names, in name order, then raises AcquireCompleted; with no pages
// it raises AcquireError.
using System.Drawing;
using System.Windows.Forms;

namespace Saraff.Twain;

public class Twain32 : IDisposable
{
    public const string FolderVariable = "TWAIN_STANDIN_FOLDER";
    private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".tif", ".tiff", ".gif" };

    private bool _dsmOpen;
    private bool _sourceOpen;

    public bool IsTwain2Enable { get; set; }
    public bool ShowUI { get; set; }
    public string AppProductName { get; set; } = string.Empty;
    public IWin32Window? Parent { get; set; }

    /// <summary>
    /// The chosen source; -1 until one is selected. The stand-in has one source, the folder.
    /// </summary>
    public int SourceIndex { get; set; } = -1;

    public event EventHandler<EndXferEventArgs>? EndXfer;
    public event EventHandler? AcquireCompleted;
    public event EventHandler<AcquireErrorEventArgs>? AcquireError;

    public void OpenDSM() => _dsmOpen = true;

    public void CloseDSM()
    {
        _sourceOpen = false;
        _dsmOpen = false;
    }

    public bool SelectSource()
    {
        if (!_dsmOpen) throw new InvalidOperationException("The source manager is not open.");
        SourceIndex = 0;
        return true;
    }

    public void OpenDataSource()
    {
        if (!_dsmOpen) throw new InvalidOperationException("The source manager is not open.");
        if (SourceIndex != 0) throw new InvalidOperationException("There is no such source.");
        _sourceOpen = true;
    }

    public void CloseDataSource() => _sourceOpen = false;

    public void Acquire()
    {
        if (!_sourceOpen) throw new InvalidOperationException("The data source is not open.");

        var folder = Environment.GetEnvironmentVariable(FolderVariable);
        var pages = string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder)
            ? new List<string>()
            : Directory.EnumerateFiles(folder)
                .Where(f => ImageExtensions.Contains(Path.GetExtension(f), StringComparer.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .ToList();

        if (pages.Count == 0)
        {
            AcquireError?.Invoke(this, new AcquireErrorEventArgs(new InvalidOperationException("No pages to acquire.")));
            return;
        }

        foreach (var page in pages)
        {
            // A copy, so the page's file is not kept locked while the receiver holds the image.
            using var fromFile = Image.FromFile(page);
            EndXfer?.Invoke(this, new EndXferEventArgs(new Bitmap(fromFile)));
        }
        AcquireCompleted?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose() => CloseDSM();

    public class EndXferEventArgs : EventArgs
    {
        public EndXferEventArgs(Image image) => Image = image;
        public Image Image { get; }
    }

    public class AcquireErrorEventArgs : EventArgs
    {
        public AcquireErrorEventArgs(Exception exception) => Exception = exception;
        public Exception Exception { get; }
    }
}
