/*
 * Shows the backend's Azure sign-in page in a browser control and closes with DialogResult true
 * once a page whose address contains /login?sessionId finishes loading, leaving its sessionId,
 * redirectIp and redirectDomain query values on the properties for the caller.
 */
using System;
using System.Windows;
using System.Web;

namespace Braravik.Desktop.Views
{
    public partial class AzureLoginWindow : Window
    {
        private readonly string _loginUrl;

        public string SessionId { get; private set; }
        public string RedirectIp { get; private set; }
        public string RedirectDomain { get; private set; }

        public AzureLoginWindow(string backendBaseUrl)
        {
            InitializeComponent();
            _loginUrl = backendBaseUrl.TrimEnd('/') + "/azure-auth/login";
            Browser.Navigate(_loginUrl);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Browser.Navigate(_loginUrl);
        }

        private void Browser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            var uri = e.Uri.ToString();

            // Any other page, including intermediate sign-in steps, is ignored and the window
            // stays open; a missing query key leaves its property null.
            if (uri.Contains("/login?sessionId"))
            {
                var query = HttpUtility.ParseQueryString(e.Uri.Query);
                SessionId = query["sessionId"];
                RedirectIp = query["redirectIp"];
                RedirectDomain = query["redirectDomain"];

                DialogResult = true;
                Close();
            }
        }
    }
}
