using System.Collections.ObjectModel;
using Braravik.Common.Constants;
using Braravik.Desktop.Models;

namespace Braravik.Desktop.ViewModels
{
    /// <summary>
    /// A folder-watching rule: which files of FolderPath go where, with which template and answers,
    /// and what happens to them afterwards. WatcherService keeps the rules in watchers.json.
    /// </summary>
    public class AutomationRuleViewModel : BaseViewModel
    {
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();

        private string _name = string.Empty;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private string _folderPath = string.Empty;
        public string FolderPath
        {
            get => _folderPath;
            set => SetProperty(ref _folderPath, value);
        }

        private string _moveTo = string.Empty;
        public string MoveTo
        {
            get => _moveTo;
            set => SetProperty(ref _moveTo, value);
        }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        private bool _loadExisting;
        public bool LoadExisting
        {
            get => _loadExisting;
            set => SetProperty(ref _loadExisting, value);
        }

        private bool _autoUpload = true;
        public bool AutoUpload
        {
            get => _autoUpload;
            set => SetProperty(ref _autoUpload, value);
        }

        /// <summary>
        /// "Delete", "Move", or anything else to leave the file where it is.
        /// </summary>
        private string _postAction = "None";
        public string PostAction
        {
            get => _postAction;
            set => SetProperty(ref _postAction, value);
        }

        /// <summary>
        /// None selected means every file is taken.
        /// </summary>
        public ObservableCollection<ExtensionItem> Extensions { get; set; } =
            new(BraravikConstants.SupportedDocument.Select(e => new ExtensionItem { Extension = e }));

        private WorkFlowResponse? _selectedTemplate;
        public WorkFlowResponse? SelectedTemplate
        {
            get => _selectedTemplate;
            set => SetProperty(ref _selectedTemplate, value);
        }

        /// <summary>
        /// Answers to the template's questions, keyed by TagName.
        /// </summary>
        public Dictionary<string, string> AnswersRaw { get; set; } = new();
    }

    public class ExtensionItem : BaseViewModel
    {
        public string Extension { get; set; } = string.Empty;

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
