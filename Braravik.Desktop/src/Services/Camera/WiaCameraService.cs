using System.IO;
using System.Runtime.InteropServices;

namespace Braravik.Desktop.Services.Camera;

/// <summary>
/// Takes a picture through Windows Image Acquisition's own acquire dialog (WIA.CommonDialog, by
/// ProgID) and saves it to a temp file.
/// </summary>
public class WiaCameraService : ICameraService
{
    private const int CameraDeviceType = 2;
    private const int UnspecifiedIntent = 0;
    private const int MaximizeQuality = 131072;
    private const string JpegFormat = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";

    /// <summary>
    /// Runs on the calling (UI) thread, which WIA's dialog needs. Null when the dialog is
    /// cancelled, or when WIA or a camera is not there.
    /// </summary>
    public Task<string?> CaptureAsync(CancellationToken ct = default)
    {
        var dialogType = Type.GetTypeFromProgID("WIA.CommonDialog");
        if (dialogType == null)
            return Task.FromResult<string?>(null);

        dynamic? dialog = null;
        try
        {
            dialog = Activator.CreateInstance(dialogType)!;
            dynamic? image = dialog.ShowAcquireImage(CameraDeviceType, UnspecifiedIntent, MaximizeQuality, JpegFormat, false, true, false);
            if (image == null)
                return Task.FromResult<string?>(null);

            var folder = Path.Combine(Path.GetTempPath(), "BraravikCamera");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, $"camera_{DateTime.Now:yyyyMMdd_HHmmssfff}.jpg");
            image.SaveFile(path);
            Marshal.FinalReleaseComObject(image);
            return Task.FromResult<string?>(path);
        }
        catch (COMException)
        {
            // No device, or the user cancelled with CancelError set by the device.
            return Task.FromResult<string?>(null);
        }
        finally
        {
            if (dialog != null)
                Marshal.FinalReleaseComObject(dialog);
        }
    }
}
