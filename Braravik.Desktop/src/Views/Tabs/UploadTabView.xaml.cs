/*
 * Code-behind for the upload tab. It resolves its view model and the scanner, camera, settings and
 * cloud services from the app's service container. Every source of files ends in the view model's
 * AddFiles: the file dialog, the scanner, the camera and the cloud picker. Uploading and removing
 * are passed straight to the view model. Cloud actions read the provider from the picker's
 * selection and go through RunCloudAsync.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Braravik.Desktop.Services;
using Braravik.Desktop.Services.Camera;
using Braravik.Desktop.Services.Cloud;
using Braravik.Desktop.ViewModels;

namespace Braravik.Desktop.Views.Tabs;

public partial class UploadTabView : UserControl
{
    private readonly IScanService _scanService;
    private readonly ICameraService _cameraService;
    private readonly ISettingsService _settingsService;

    public UploadTabView()
    {
        InitializeComponent();
        // The view model comes from the service container, like the other tabs'.
        DataContext = App.AppHost.Services.GetRequiredService<UploadTabViewModel>();
        _scanService = App.AppHost.Services.GetRequiredService<IScanService>();
        _cameraService = App.AppHost.Services.GetRequiredService<ICameraService>();
        _settingsService = App.AppHost.Services.GetRequiredService<ISettingsService>();
        CloudProviders.ItemsSource = App.AppHost.Services.GetServices<ICloudProvider>().ToList();
        // The first registered provider stays selected until the user picks another, and every
        // cloud handler reads the provider from this selection.
        CloudProviders.SelectedIndex = 0;
    }

    /// <summary>
    /// The DataContext is cast on every use, so setting a DataContext of another type would make
    /// these handlers throw.
    /// </summary>
    private UploadTabViewModel ViewModel => (UploadTabViewModel)DataContext;

    private void OnAddFiles(object sender, RoutedEventArgs e)
    {
        var folder = _settingsService.Current.DefaultDocumentFolder;
        var dlg = new OpenFileDialog
        {
            Title = "Select files to upload",
            Multiselect = true,
            InitialDirectory = Directory.Exists(folder) ? folder : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
        };
        if (dlg.ShowDialog() == true)
            ViewModel.AddFiles(dlg.FileNames);
    }

    private async void OnUploadAll(object sender, RoutedEventArgs e) => await ViewModel.UploadAllAsync();

    private async void OnRemoveAll(object sender, RoutedEventArgs e) => await ViewModel.RemoveAllDocuments();

    private async void OnScan(object sender, RoutedEventArgs e)
    {
        var paths = await _scanService.AcquireAsync();
        // An empty result adds nothing to the list.
        if (paths.Count > 0)
            ViewModel.AddFiles(paths);
    }

    private async void OnSelectScanner(object sender, RoutedEventArgs e) => await _scanService.SelectSourceAsync();

    private async void OnCamera(object sender, RoutedEventArgs e)
    {
        var path = await _cameraService.CaptureAsync();
        // A null path means no capture was returned, and nothing is added.
        if (path != null)
            ViewModel.AddFiles(new[] { path });
    }

    /* ------------------- Cloud picker ------------------- */

    private void OnOpenCloud(object sender, RoutedEventArgs e) => CloudPanel.Visibility = Visibility.Visible;

    private void OnCloseCloud(object sender, RoutedEventArgs e) => CloudPanel.Visibility = Visibility.Collapsed;

    private async void OnCloudSignIn(object sender, RoutedEventArgs e)
    {
        if (CloudProviders.SelectedItem is not ICloudProvider provider) return;
        await RunCloudAsync(async () =>
        {
            // A failed sign-in is reported here because it returns false; thrown exceptions are
            // still caught by RunCloudAsync.
            if (!await provider.SignInAsync())
            {
                CloudStatus.Text = $"Could not sign in to {provider.Name}.";
                return;
            }
            // A successful sign-in opens the account's top level, since a null folderId lists the
            // root.
            await ListCloudAsync(provider, null);
        });
    }

    private async void OnCloudRoot(object sender, RoutedEventArgs e)
    {
        if (CloudProviders.SelectedItem is ICloudProvider provider)
            await RunCloudAsync(() => ListCloudAsync(provider, null));
    }

    /// <summary>
    /// A folder lists its children; a file is downloaded and added to the upload list.
    /// </summary>
    private async void OnCloudOpen(object sender, RoutedEventArgs e)
    {
        // Nothing happens unless both a provider and a cloud item are selected.
        if (CloudProviders.SelectedItem is not ICloudProvider provider || CloudItems.SelectedItem is not CloudFileItem item) return;
        await RunCloudAsync(async () =>
        {
            if (item.IsFolder)
            {
                await ListCloudAsync(provider, item.Id);
                return;
            }
            // The status is set before the download so that a slow transfer shows text. The
            // provider returns a temp-folder path, and that path is what joins the upload list.
            CloudStatus.Text = $"Downloading {item.Name}...";
            var path = await provider.DownloadAsync(item.Id, item.Name);
            if (!string.IsNullOrEmpty(path))
                ViewModel.AddFiles(new[] { path });
            CloudStatus.Text = $"{item.Name} added.";
        });
    }

    private async Task ListCloudAsync(ICloudProvider provider, string? folderId)
    {
        // The status is cleared only after a listing succeeds; if it fails, RunCloudAsync replaces
        // it with the error.
        CloudItems.ItemsSource = await provider.GetChildrenAsync(folderId);
        CloudStatus.Text = string.Empty;
    }

    /// <summary>
    /// A failed cloud call is shown in the picker rather than ending the app from an event handler.
    /// </summary>
    private async Task RunCloudAsync(Func<Task> action)
    {
        try
        {
            await action();
        }
        catch (Exception ex)
        {
            // Every exception, cancellation included, ends up here as its message.
            CloudStatus.Text = ex.Message;
        }
    }
}
