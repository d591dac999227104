/*
 * Code-behind for the login screen, which syncs the PasswordBox with LoginViewModel by hand, since
 * PasswordBox.Password is not bindable, and hosts an Azure sign-in flow in a WebView2 overlay. On
 * Loaded a WebView2 control is built in code with a per-user cache folder, and the Azure button
 * works only after that finishes. Each completed navigation is checked for a /login?sessionId or
 * /login?error address, whose query values go to the view model before the overlay is hidden and
 * the page blanked.
 */
using System;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Web.WebView2.Core;
using Braravik.Desktop.ViewModels;

namespace Braravik.Desktop.Views
{
    public partial class LoginView : UserControl
    {
        /// <summary>
        /// Created in code rather than XAML and placed into AzureWebViewHost; replaced on each
        /// InitializeAzureWebView run.
        /// </summary>
        private Microsoft.Web.WebView2.Wpf.WebView2CompositionControl AzureWebView = null!;
        /// <summary>
        /// Set only after EnsureCoreWebView2Async succeeds, and read by the Azure button to refuse
        /// clicks before the control can navigate.
        /// </summary>
        private bool _webViewInitialized;

        public LoginView()
        {
            InitializeComponent();
            // The view model is a singleton in the host, so every LoginView shares the same
            // instance and its state.
            DataContext = App.AppHost.Services.GetRequiredService<LoginViewModel>();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is LoginViewModel vm)
            {
                // Sync runs both ways: typing updates vm.Password, and the PropertyChanged handler
                // below pushes view-model changes back into the box.
                PasswordBox.PasswordChanged += (_, __) => vm.Password = PasswordBox.Password;
                // A remembered password arrives from the view model; the box shows it.
                PasswordBox.Password = vm.Password;
                vm.PropertyChanged += (_, args) =>
                {
                    // Writes only when the values differ, so a change that came from the box
                    // itself does not reset it.
                    if (args.PropertyName == nameof(vm.Password) && PasswordBox.Password != vm.Password)
                        PasswordBox.Password = vm.Password;
                };
            }
            // Started without awaiting; _webViewInitialized tells the Azure button when it has
            // finished.
            InitializeAzureWebView();
        }

        private async void OnLoginClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is LoginViewModel vm)
            {
                await vm.LoginAsync();
            }
        }

        private async void OnAzureLoginClick(object sender, RoutedEventArgs e)
        {
            // A click before initialization shows a warning and does nothing else.
            if (!_webViewInitialized)
            {
                System.Windows.MessageBox.Show(
                    "WebView2 is not initialized yet. Please wait.",
                    "Braravik",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
                return;
            }

            // Overlay and spinner show before navigation; NavigationCompleted hides the spinner,
            // and only the success or error branch hides the overlay.
            AzureOverlay.Visibility = Visibility.Visible;
            AzureLoadingPanel.Visibility = Visibility.Visible;

            // Uses the same setting and marker-file rule as the API client's base address in App.
            var staging = System.IO.File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, "use-staging.txt"));
            // Precedence: a non-blank CaptureServiceUrl setting wins, then the staging marker
            // file, then the production address. A setting ending in '/' is trimmed, so appending
            // /azure-auth/login yields a single slash.
            var azureBaseUrl = "https://login.capture-service.example";
            if (staging)
                azureBaseUrl = "https://login-staging.capture-service.example";
            var captureServiceUrl = App.AppHost.Services.GetRequiredService<IConfiguration>()["CaptureServiceUrl"];
            if (!string.IsNullOrWhiteSpace(captureServiceUrl))
                azureBaseUrl = captureServiceUrl.TrimEnd('/');

            AzureWebView.Source = new Uri(azureBaseUrl + "/azure-auth/login");
        }

        private async System.Threading.Tasks.Task InitializeAzureWebView()
        {
            try
            {
                // The cache sits under the user's local application data in
                // Braravik\WebView2Cache, so browser data such as cookies persists between runs.
                var userDataFolder = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Braravik", "WebView2Cache");

                // Create environment with user data folder
                var environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, userDataFolder);

                // A control from an earlier Loaded is released before it is replaced.
                AzureWebView?.Dispose();
                AzureWebView = new Microsoft.Web.WebView2.Wpf.WebView2CompositionControl();

                AzureWebView.NavigationStarting += AzureWebView_NavigationStarting;
                AzureWebView.NavigationCompleted += AzureWebView_NavigationCompleted;
                AzureWebView.CoreWebView2InitializationCompleted += AzureWebView_CoreWebView2InitializationCompleted;

                // Clearing the host first keeps at most one control in it when Loaded fires again.
                AzureWebViewHost.Children.Clear();
                AzureWebViewHost.Children.Add(AzureWebView);

                // Now ensure CoreWebView2 using the custom environment
                await AzureWebView.EnsureCoreWebView2Async(environment);
                _webViewInitialized = true;
            }
            catch (Exception ex)
            {
                // On failure _webViewInitialized stays false, so the Azure button keeps showing
                // its not-ready warning.
                System.Windows.MessageBox.Show(
                    "Failed to initialize WebView2: " + ex.Message + "\n\nMake sure Microsoft Edge WebView2 Runtime is installed:\nhttps://go.microsoft.com/fwlink/p/?LinkId=2124703",
                    "WebView2 Initialization Error",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Hides the overlay without resetting the page; the next Azure click sets Source again.
        /// </summary>
        private void OnAzureCloseClick(object sender, RoutedEventArgs e)
        {
            AzureOverlay.Visibility = Visibility.Collapsed;
            AzureLoadingPanel.Visibility = Visibility.Collapsed;
        }

        private void AzureWebView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            AzureLoadingPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// On failure the overlay is hidden; on success dev tools, zoom and the default context
        /// menu are turned off for the sign-in page.
        /// </summary>
        private void AzureWebView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                System.Windows.MessageBox.Show("WebView2 initialization failed: " + e.InitializationException?.Message,
                    "Braravik", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                AzureOverlay.Visibility = Visibility.Collapsed;
                return;
            }

            // Configure the web view
            if (AzureWebView.CoreWebView2 != null)
            {
                AzureWebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                AzureWebView.CoreWebView2.Settings.IsZoomControlEnabled = false;
                AzureWebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            }
        }

        private void AzureWebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // The spinner hides on every completion, successful or not.
            AzureLoadingPanel.Visibility = Visibility.Collapsed;

            // A failed load leaves the overlay open, so the user closes it with the close button.
            if (!e.IsSuccess)
            {
                var error = e.WebErrorStatus;
                System.Windows.MessageBox.Show(
                    $"Failed to load page: {error}",
                    "Navigation Error",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
                return;
            }

            // Classification is by substring match on the full address: /login?sessionId means
            // success, /login?error means a sign-in failure, and any other page leaves the overlay
            // open.
            var currentUrl = AzureWebView.Source?.ToString() ?? "";

            if (currentUrl.Contains("/login?sessionId"))
            {
                // Successfully authenticated - extract sessionId from URL
                var uri = new Uri(currentUrl);
                var query = HttpUtility.ParseQueryString(uri.Query);
                var sessionId = query["sessionId"];
                var redirectIp = query["redirectIp"];
                var redirectDomain = query["redirectDomain"];
                if (DataContext is LoginViewModel vm)
                {
                    // Not awaited, so the overlay closes at once while the view model finishes
                    // signing in; missing query keys arrive as null.
                    vm.LoginWithAzureAsync(sessionId, redirectIp, redirectDomain);
                }

                AzureOverlay.Visibility = Visibility.Collapsed;
                // Blanking drops the result page; the resulting NavigationCompleted matches
                // neither marker and only hides the spinner.
                AzureWebView.Source = new Uri("about:blank");
            }
            else if (currentUrl.Contains("/login?error"))
            {
                var uri = new Uri(currentUrl);
                var query = HttpUtility.ParseQueryString(uri.Query);
                var error = query["error"];
                if (DataContext is LoginViewModel vm)
                    vm.Error = error;
                AzureOverlay.Visibility = Visibility.Collapsed;
                AzureWebView.Source = new Uri("about:blank");
            }
        }

        private void OnCloseLoginClick(object sender, RoutedEventArgs e)
        {
            // Closing the login screen ends the whole application, not just this view.
            System.Windows.Application.Current.Shutdown();
        }
    }
}
