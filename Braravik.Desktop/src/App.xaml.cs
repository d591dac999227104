using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using Braravik.Desktop.Views;
using Braravik.Desktop.ViewModels;
using Braravik.Desktop.Services;
using Braravik.Desktop.Services.Camera;
using Braravik.Desktop.Services.Cloud;
using Braravik.Desktop.Storage;

namespace Braravik.Desktop
{
    public partial class App : Application
    {
        private static Mutex? _mutex;

        public static Microsoft.Extensions.Hosting.IHost AppHost { get; private set; } = null!;

        /// <summary>
        /// True when the app is currently in dark mode. Set by
        /// <see cref="ApplyTheme"/>.
        /// </summary>
        public static bool IsDarkMode { get; private set; }

        public App()
        {
            // The SQLite native provider has to be initialized before any Microsoft.Data.Sqlite
            // connection opens, so this runs before the host and its services are built.
            SQLitePCL.Batteries_V2.Init();

            AppHost = Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder()
                .ConfigureServices((context, services) =>
                {
                    // Ensure MainWindow is resolvable
                    services.AddSingleton<MainWindow>();
                    services.AddSingleton<LoginViewModel>();
                    services.AddSingleton<MainViewModel>();
                    services.AddSingleton<UploadTabViewModel>();
                    services.AddSingleton<AutomationTabViewModel>();
                    services.AddSingleton<DownloadTabViewModel>();
                    services.AddSingleton<UploadHistoryViewModel>();
                    services.AddHttpClient("CloudCapture");
                    services.AddHttpClient<GraphCloudProvider>();

                    // Core services
                    services.AddSingleton<ICloudCaptureApi, CloudCaptureApi>();
                    services.AddSingleton<IAuthService, AuthService>();
                    services.AddSingleton<ITemplateService, TemplateService>();
                    services.AddSingleton<IPicklistService, PicklistService>();
                    services.AddSingleton<IUploadService, UploadService>();
                    services.AddSingleton<IWatcherService, WatcherService>();
                    services.AddSingleton<IScanService, TwainScanService>();
                    services.AddSingleton<ICloudProvider, GraphCloudProvider>();
                    services.AddSingleton<ICameraService, WiaCameraService>();
                    // Google Drive cloud storage, registered alongside the Graph provider.
                    services.AddSingleton<ICloudProvider, GoogleDriveCloudProvider>();
                    services.AddSingleton<UploadHistoryService>();
                    services.AddSingleton<ISettingsService, SettingsService>();
                    services.AddSingleton<IDocumentService, DocumentService>();
                    services.AddSingleton<IFileDownloadService, FileDownloadService>();

                    // API client: the CaptureServiceUrl setting when given; else staging when
                    // use-staging.txt sits next to the executable, production otherwise.
                    var captureServiceUrl = context.Configuration["CaptureServiceUrl"];
                    services.AddHttpClient<ICloudCaptureApi, CloudCaptureApi>(client =>
                    {
                        // The configure callback runs whenever a client is created, so the marker
                        // file is checked each time rather than once at startup.
                        var staging = File.Exists(Path.Combine(AppContext.BaseDirectory, "use-staging.txt"));
                        client.BaseAddress = !string.IsNullOrWhiteSpace(captureServiceUrl)
                            ? new Uri(captureServiceUrl.TrimEnd('/') + "/")
                            : staging
                            ? new Uri("https://login-staging.capture-service.example/")
                            : new Uri("https://login.capture-service.example/");
                        // This replaces HttpClient's default 100 second timeout.
                        client.Timeout = TimeSpan.FromSeconds(60);
                    });

                    // Token store (DPAPI-protected JSON)
                    services.AddSingleton<ITokenStore, ProtectedJsonTokenStore>();

                    // Credential store
                    services.AddSingleton<ICredentialStore, ProtectedJsonCredentialStore>();
                }).Build();
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            try
            {
                // Hosted services start before the single-instance check, so a second launch also
                // starts them before shutting down.
                await AppHost.StartAsync();

                // Single-instance guard.
                const string MutexName = "BraravikWindowsClientSingleInstance";
                // The Mutex is kept in a static field so it stays owned for the life of the
                // process. A name without a "Global\" prefix is scoped to the current session.
                _mutex = new Mutex(true, MutexName, out bool createdNew);
                if (!createdNew)
                {
                    // Already running — bring the existing instance forward and exit.
                    ActivateExistingWindow();
                    Shutdown();
                    return;
                }

                var splash = new SplashWindow();
                splash.Show();

                // The splash stays up for a fixed 2 seconds, whatever the services are doing.
                await Task.Delay(2000);

                // The theme is applied before the main window is shown, so the first render
                // already uses the stored palette.
                ApplyTheme(Storage.ThemeSettingsStore.LoadTheme());
                AppHost.Services.GetRequiredService<MainWindow>().Show();

                splash.Close();
            }
            finally
            {
                // Runs even if startup throws, and also on the early return after Shutdown.
                base.OnStartup(e);
            }
        }

        private void ActivateExistingWindow()
        {
            // Find any other Braravik.Desktop process with a top-level window and
            // raise it. We do this by enumerating all processes with our process
            // name and calling SetForegroundWindow on each MainWindowHandle whose
            // process id is not ours.
            var self = Process.GetCurrentProcess();
            foreach (var p in Process.GetProcessesByName(self.ProcessName))
            {
                // Skips this process. Processes without a visible top-level window report a zero
                // handle and are skipped below.
                if (p.Id == self.Id) continue;
                var h = p.MainWindowHandle;
                if (h != IntPtr.Zero)
                {
                    // Restores a minimized window first, because SetForegroundWindow on its own
                    // does not un-minimize it.
                    NativeMethods.ShowWindow(h, NativeMethods.SW_RESTORE);
                    NativeMethods.SetForegroundWindow(h);
                }
            }
        }

        internal static class NativeMethods
        {
            internal const int SW_RESTORE = 9;
            [DllImport("user32.dll")] internal static extern bool SetForegroundWindow(IntPtr hWnd);
            [DllImport("user32.dll")] internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Waited for here: the process ends once OnExit returns.
            AppHost.StopAsync().GetAwaiter().GetResult();
            AppHost.Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// Swaps the light or dark theme dictionary in Application.Resources.
        /// Existing theme dictionaries are removed first so that only one palette
        /// is active.
        /// </summary>
        public static void ApplyTheme(bool dark)
        {
            IsDarkMode = dark;
            var merged = System.Windows.Application.Current.Resources.MergedDictionaries;

            // Remove existing theme dictionaries by source match.
            // Walk backwards so removals don't shift indices.
            for (var i = merged.Count - 1; i >= 0; i--)
            {
                // Dictionaries without a Source become an empty string, never match, and are kept.
                var src = merged[i].Source?.ToString() ?? string.Empty;
                // Both checks are needed: "Styles/Theme.Dark.xaml" does not contain
                // "Styles/Theme.xaml".
                if (src.Contains("Styles/Theme.xaml", StringComparison.OrdinalIgnoreCase)
                    || src.Contains("Styles/Theme.Dark.xaml", StringComparison.OrdinalIgnoreCase))
                {
                    merged.RemoveAt(i);
                }
            }

            var uri = dark
                ? new Uri("pack://application:,,,/Braravik.Desktop;component/Styles/Theme.Dark.xaml", UriKind.Absolute)
                : new Uri("pack://application:,,,/Braravik.Desktop;component/Styles/Theme.xaml", UriKind.Absolute);
            // Added last, so its keys take precedence over the same keys in earlier merged
            // dictionaries.
            merged.Add(new System.Windows.ResourceDictionary { Source = uri });
        }
    }
}
