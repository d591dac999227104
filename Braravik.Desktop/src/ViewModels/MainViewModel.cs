/*
 * Exposes the app version and three bindable collections for the main window, and keeps the
 * template, upload and watcher services handed to its constructor.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;

namespace Braravik.Desktop.ViewModels
{
    /// <summary>
    /// Holds template, upload and watcher services and the collections bound by the main window.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        private readonly ITemplateService _templateService;
        private readonly IUploadService _uploadService;
        private readonly IWatcherService _watcherService;

        public string AppVersion => $"v{Assembly.GetExecutingAssembly().GetName().Version}";

        /// <summary>
        /// Get-only, so bindings keep one instance and see only item changes.
        /// </summary>
        public ObservableCollection<WorkFlowResponse> Templates { get; } = new();
        public ObservableCollection<QuestionModel> Questions { get; } = new();

        public ObservableCollection<string> Files { get; } = new();

        public MainViewModel(
        ITemplateService templateService,
        IUploadService uploadService,
        IWatcherService watcherService
        )
        {
            _templateService = templateService;
            _uploadService = uploadService;
            _watcherService = watcherService;
        }
    }
}
