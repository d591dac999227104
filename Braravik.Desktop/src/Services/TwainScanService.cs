/*
 * Lets the user choose a TWAIN scanner and scans pages into one PDF in the temp folder.
 * SelectSourceAsync opens the driver manager and shows the source dialog, parented to the WPF main
 * window when one exists, then closes and releases it. AcquireAsync turns the event-driven Twain32
 * into a Task through a TaskCompletionSource. EndXfer collects copies of each page, and
 * AcquireCompleted writes them as centred PDF pages. AcquireError, cancellation or a setup failure
 * complete the task with an empty list instead. A continuation on that task closes the source and
 * driver manager and disposes the scanner object.
 */
using Saraff.Twain;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Threading;
using PdfSharp.Pdf;
using PdfSharp.Drawing;


namespace Braravik.Desktop.Services
{
    [SupportedOSPlatform("windows")]
    public class TwainScanService : IScanService
    {
        public Task<bool> SelectSourceAsync(CancellationToken ct = default)
        {
            // Local factory for the scanner object; ShowUI set to true lets the driver show its
            // own dialogs.
            Twain32 CreateTwain(bool isTwain2Enable)
            {
                return new Twain32
                {
                    IsTwain2Enable = isTwain2Enable,
                    ShowUI = true,
                    AppProductName = "Braravik Desktop"
                };
            }


            // Declared outside the try so the catch block can close and dispose whatever was
            // created.
            Twain32? twain = null;
            try
            {
                twain = CreateTwain(isTwain2Enable: false);


                // The handle is read through the dispatcher because WPF windows belong to the UI
                // thread. With no WPF application or no main window, hwnd stays zero and the
                // dialog gets no owner.
                IntPtr hwnd = IntPtr.Zero;
                System.Windows.Application.Current?.Dispatcher.Invoke(() =>
                {
                    var win = System.Windows.Application.Current?.MainWindow;
                    if (win != null)
                        hwnd = new WindowInteropHelper(win).Handle;
                });


                if (hwnd != IntPtr.Zero)
                    twain.Parent = new Win32Window(hwnd);


                // A failure to open the driver manager is ignored here; if SelectSource then
                // throws, the outer catch returns false.
                try { twain.OpenDSM(); } catch { }


                // The choice made in the dialog isn't read here; this method only reports whether
                // the steps ran without throwing.
                twain.SelectSource();


                twain.CloseDSM();
                twain.Dispose();


                // True means no step threw. The method runs to completion before returning, so the
                // task is already finished.
                return Task.FromResult(true);
            }
            catch
            {
                // A failed pick still closes the driver manager and releases the scanner object.
                try { twain?.CloseDSM(); } catch { }
                twain?.Dispose();
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Returns a task that completes later, when one of the scanner events, the cancellation
        /// callback or the setup catch first calls TrySetResult. Later calls are ignored because
        /// each uses TrySetResult.
        /// </summary>
        public Task<IReadOnlyList<string>> AcquireAsync(CancellationToken ct = default)
        {
            var tcs = new TaskCompletionSource<IReadOnlyList<string>>();
            // CreateDirectory does nothing if the folder already exists.
            var tempDir = Path.Combine(Path.GetTempPath(), "BraravikScans");
            Directory.CreateDirectory(tempDir);

            // The name carries the date and time down to milliseconds, so scans started at
            // different moments get separate files.
            var pdfPath = Path.Combine(tempDir, $"scan_{DateTime.Now:yyyyMMdd_HHmmssfff}.pdf");
            // Shared by the EndXfer and AcquireCompleted handlers; the images are disposed in
            // AcquireCompleted's finally block.
            var scannedImages = new List<System.Drawing.Image>();

            var twain = new Twain32
            {
                IsTwain2Enable = false,
                ShowUI = true,
                AppProductName = "Braravik Windows Client"
            };

            try
            {
                // ✅ حل مشكلة Window Ownership
                IntPtr hwnd = IntPtr.Zero;
                System.Windows.Application.Current?.Dispatcher.Invoke(() =>
                {
                    var win = System.Windows.Application.Current?.MainWindow;
                    if (win != null)
                        hwnd = new WindowInteropHelper(win).Handle;
                });

                if (hwnd != IntPtr.Zero)
                    twain.Parent = new Win32Window(hwnd);

                // ✅ لما تتجمع كل صفحات السكان
                twain.EndXfer += (s, e) =>
                {
                    // The transferred image is cloned before it is disposed, so the list holds its
                    // own copy after the driver's image is released.
                    if (e.Image != null)
                    {
                        scannedImages.Add((System.Drawing.Image)e.Image.Clone());
                        e.Image.Dispose();
                    }
                };

                // ✅ عند انتهاء السكان نحفظ PDF
                twain.AcquireCompleted += (c, d) =>
                {
                    try
                    {
                        // With no pages nothing is saved, and the File.Exists check below then
                        // gives an empty list.
                        if (scannedImages.Count > 0)
                        {
                            var pdf = new PdfDocument();

                            foreach (var img in scannedImages)
                            {
                                var page = pdf.AddPage();

                                using (var gfx = XGraphics.FromPdfPage(page))
                                {
                                    using (var ms = new MemoryStream())
                                    {
                                        // Each image is re-encoded as PNG in memory so that
                                        // PdfSharp can load it as an XImage.
                                        img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                                        var xImg = XImage.FromStream(ms);

                                        // ✅ تحويل أبعاد الصورة بالبكسل إلى وحدات PDF (Point)
                                        double ratio = Math.Min(
                                            (page.Width / (xImg.PixelWidth * 72 / xImg.HorizontalResolution)),
                                            (page.Height / (xImg.PixelHeight * 72 / xImg.VerticalResolution))
                                        );

                                        // Physical size in points is pixels × 72 / dpi, scaled by
                                        // the smaller page-to-image ratio so the whole image fits.
                                        // Example: a 1200×1500 px image at 150 dpi is 576×720 pt.
                                        // On a 600×800 pt page the ratios are 1.042 and 1.111, so
                                        // 1.042 is used. The image is drawn at 600×750 pt with a
                                        // 25 pt top offset. A ratio above 1 enlarges small images.
                                        double imgWidthPt = xImg.PixelWidth * 72 / xImg.HorizontalResolution * ratio;
                                        double imgHeightPt = xImg.PixelHeight * 72 / xImg.VerticalResolution * ratio;

                                        // ✅ رسم الصورة في وسط الصفحة
                                        gfx.DrawImage(
                                            xImg,
                                            (page.Width - imgWidthPt) / 2,
                                            (page.Height - imgHeightPt) / 2,
                                            imgWidthPt,
                                            imgHeightPt
                                        );
                                    }
                                }
                            }

                            pdf.Save(pdfPath);
                        }

                        // On success the list has one entry, the PDF path.
                        tcs.TrySetResult(File.Exists(pdfPath) ? new[] { pdfPath } : Array.Empty<string>());
                    }
                    catch
                    {
                        // Any failure while building or saving the PDF yields an empty list.
                        tcs.TrySetResult(Array.Empty<string>());
                    }
                    finally
                    {
                        // The page images are released whether or not the PDF was written.
                        foreach (var img in scannedImages)
                            img.Dispose();
                    }
                };

                // A scanner error completes the task empty; the continuation below still closes
                // and disposes the scanner.
                twain.AcquireError += (c, d) =>
                {
                    tcs.TrySetResult(Array.Empty<string>());
                };

                // ✅ افتح مصدر القراءة الصحيح
                twain.OpenDSM();
                // A negative index is replaced with 0, so the first listed source is used.
                if (twain.SourceIndex < 0) twain.SourceIndex = 0;
                // Order matters: the driver manager must be open before the data source, and the
                // source before Acquire.
                twain.OpenDataSource();
                twain.Acquire();

                // ✅ إلغاء السكان بشكل آمن
                if (ct.CanBeCanceled)
                {
                    // If the token is already cancelled, Register runs the callback at once. The
                    // callback closes the source and driver manager and ends the task with no
                    // files.
                    ct.Register(() =>
                    {
                        try
                        {
                            twain.CloseDataSource();
                            twain.CloseDSM();
                        }
                        catch { }
                        tcs.TrySetResult(Array.Empty<string>());
                    });
                }

                // ✅ التنظيف بعد انتهاء السكان
                tcs.Task.ContinueWith(_ =>
                {
                    // This runs after any outcome, including the cancellation callback that
                    // already closed things, so each close is wrapped to ignore repeat failures.
                    try { twain.CloseDataSource(); } catch { }
                    try { twain.CloseDSM(); } catch { }
                    twain.Dispose();
                }, TaskScheduler.Default);
            }
            catch
            {
                // A setup failure comes before the cleanup continuation, so it closes here.
                try { twain.CloseDataSource(); } catch { }
                try { twain.CloseDSM(); } catch { }
                twain.Dispose();
                // Reached when setup throws before the events fire; the caller gets an empty list.
                tcs.TrySetResult(Array.Empty<string>());
            }

            return tcs.Task;
        }



        /// <summary>
        /// Wraps a raw window handle as the WinForms IWin32Window type that Twain32.Parent takes.
        /// </summary>
        private sealed class Win32Window : System.Windows.Forms.IWin32Window
        {
            public IntPtr Handle { get; }
            public Win32Window(IntPtr handle) { Handle = handle; }
        }

        private static void SafeSetResult(TaskCompletionSource<IReadOnlyList<string>> tcs, IReadOnlyList<string> result)
        {
            // Completes the task with the given result, ignoring any exception.
            try { tcs.TrySetResult(result); } catch { }
        }

        /// <summary>
        /// Subscribes an (object, EventArgs) handler to an event found by name, whatever its
        /// delegate type. It builds and compiles a lambda that has the event's exact signature. A
        /// missing event, handler type or Invoke method makes it return without subscribing.
        /// </summary>
        private void AttachEvent(object target, string eventName, Action<object, EventArgs> handler)
        {
            var ev = target.GetType().GetEvent(eventName);
            if (ev == null) return;

            var handlerType = ev.EventHandlerType;
            if (handlerType == null) return;

            var invoke = handlerType.GetMethod("Invoke");
            if (invoke == null) return;

            var parameters = invoke.GetParameters();
            var paramExprs = new ParameterExpression[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                paramExprs[i] = Expression.Parameter(parameters[i].ParameterType, parameters[i].Name);

            // With no parameters the sender is null; otherwise the first parameter is converted to
            // object.
            Expression senderExpr = parameters.Length == 0
                ? Expression.Constant(null, typeof(object))
                : Expression.Convert(paramExprs[0], typeof(object));

            // With fewer than two parameters EventArgs.Empty is passed. Expression.Convert needs a
            // conversion from the second parameter's type to EventArgs, or building the tree
            // throws.
            Expression argsExpr = parameters.Length <= 1
                ? Expression.Constant(EventArgs.Empty, typeof(EventArgs))
                : Expression.Convert(paramExprs[1], typeof(EventArgs));

            var call = Expression.Call(
                Expression.Constant(handler),
                typeof(Action<object, EventArgs>).GetMethod("Invoke")!,
                senderExpr,
                argsExpr);

            // The compiled delegate has the event's own handler type, which AddEventHandler
            // requires.
            var del = Expression.Lambda(handlerType, call, paramExprs).Compile();
            ev.AddEventHandler(target, del);
        }
    }
}
