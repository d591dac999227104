/*
 * Lists documents from IDocumentService and filters them in a collection view by search text and
 * date range. It downloads selected or single documents through IFileDownloadService. A set of
 * normalized (file, template, user) keys records what has been downloaded. That set is loaded from
 * and saved to a JSON file in the user's application data folder, and it sets each row's
 * IsDownloaded flag; when Downloaded is off, it also hides those rows. InitializeAsync loads the
 * keys before the first list, and an optional two-minute loop then downloads any unrecorded
 * documents into the default folder and rebuilds the list.
 */
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Braravik.Desktop.ViewModels
{
    public class DownloadTabViewModel : BaseViewModel
    {
        private readonly IDocumentService _documentService;
        private readonly IFileDownloadService _fileDownloadService;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Normalized keys of documents recorded as downloaded. LoadDownloadedKeys replaces the
        /// whole set, and SaveDownloadedKeys writes it back after successful downloads. Membership
        /// uses DownloadedKey's value equality, so two separately built keys with the same trimmed,
        /// lower-cased fields match.
        /// </summary>
        private HashSet<DownloadedKey> _downloadedKeys = new();

        /// <summary>
        /// JSON file holding the downloaded keys, in a BraravikCloudDesktop folder under the user's
        /// application data directory; SaveDownloadedKeys creates that folder when it is absent.
        /// </summary>
        private readonly string _downloadedFilePath =
            Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "BraravikCloudDesktop", "downloaded.json");

        public ICommand SetTodayFilterCommand { get; }
        public ICommand SetAllFilterCommand { get; }
        public ICommand SetLast7DaysCommand { get; }

        public ICommand LoadDocumentsCommand { get; }

        public ICommand SelectAllCommand { get; }


        public ObservableCollection<DocumentDownloadModel> Documents { get; } = new();

        /// <summary>
        /// Computed on each read, so both bounds move with the current date; the start bound lies
        /// 31 days back, one day more than the 30-day span EnforceMaxRange allows.
        /// </summary>
        public DateTime FilterStartLimit => DateTime.Today.AddDays(-31);
        public DateTime FilterEndLimit => DateTime.Today;

        /// <summary>
        /// Lazily takes the default view of Documents. The constructor reads it to install
        /// FilterDocuments, so from construction on every Refresh re-runs that filter over the
        /// list.
        /// </summary>
        public ICollectionView DocumentsView
        {
            get
            {
                if (_documentsView == null)
                    _documentsView = CollectionViewSource.GetDefaultView(Documents);
                return _documentsView;
            }
        }

        private ICollectionView _documentsView;

        // --- Busy flag ---
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        private bool _allUsers;
        public bool AllUsers
        {
            get => _allUsers;
            set
            {
                // Only a reported change reloads; the new value is passed to the service on that
                // fetch, and the reload runs unawaited.
                if (SetProperty(ref _allUsers, value))
                    _ = LoadDocumentsAsync();
            }
        }

        private bool _downloaded = true;
        public bool Downloaded
        {
            get => _downloaded;
            set
            {
                // True keeps already downloaded rows and false hides them; hiding happens while
                // the list is rebuilt from the service, not in the view filter, so each toggle
                // refetches.
                if (SetProperty(ref _downloaded, value))
                    _ = LoadDocumentsAsync();
            }
        }
        private bool _selectAll;
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                // Each loaded row's IsSelected is written, including rows the filter hides;
                // DownloadSelectedAsync later takes only rows the view shows.
                if (!SetProperty(ref _selectAll, value))
                    return;

                // Update each document's selection
                foreach (var doc in Documents)
                    doc.IsSelected = value;

                // Immediately refresh so UI updates instantly
                DocumentsView?.Refresh();
            }
        }

        private string _filterText = string.Empty;
        public string FilterText
        {
            get => _filterText;
            set
            {
                if (SetProperty(ref _filterText, value))
                    DocumentsView.Refresh();
            }
        }

        /// <summary>
        /// Starts at a one-week window whose end is the last tick of today.
        /// </summary>
        private DateTime? _filterStartDate = DateTime.Today.AddDays(-7);
        public DateTime? FilterStartDate
        {
            get => _filterStartDate;
            set
            {
                // The view refreshes after the clamp so it filters with the final range; the clamp
                // may set FilterStartDate again, which re-enters this setter.
                if (SetProperty(ref _filterStartDate, value))
                {
                    EnforceMaxRange();
                    DocumentsView.Refresh();
                }
            }
        }

        private DateTime? _filterEndDate = DateTime.Today.AddDays(1).AddTicks(-1);
        public DateTime? FilterEndDate
        {
            get => _filterEndDate;
            set
            {
                if (SetProperty(ref _filterEndDate, value))
                {
                    EnforceMaxRange();
                    DocumentsView.Refresh();
                }
            }
        }

        public ICommand DownloadSelectedCommand { get; }
        public ICommand DownloadSingleCommand { get; }
        public ICommand ApplyFilterCommand { get; }
        public ICommand ResetFilterCommand { get; }

        /// <summary>
        /// Cancels the loop started by StartAutoRefresh; each start creates a new source.
        /// </summary>
        private CancellationTokenSource? _cts;
        /// <summary>
        /// Marks a refresh pass as running, so the loop skips a pass rather than overlapping one.
        /// </summary>
        private bool _isRefreshing = false;
        private HashSet<(string FileName, string TemplateName,
            string UserName)> _knownKeys = new();

        private bool _autoRefreshEnabled;
        public bool AutoRefreshEnabled
        {
            get => _autoRefreshEnabled;
            set
            {
                if (SetProperty(ref _autoRefreshEnabled, value))
                {
                    // True starts the two-minute loop and false cancels its token; this runs only
                    // when SetProperty reports a change, so rewriting the same value starts no
                    // extra loop.
                    if (value)
                        StartAutoRefresh();
                    else
                        StopAutoRefresh();
                }
            }
        }

        private string _statusMessage = string.Empty;
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        private bool _isDownloading;
        public bool IsDownloading
        {
            get => _isDownloading;
            set => SetProperty(ref _isDownloading, value);
        }

        private void SelectAllFunc()
        {
            SelectAll = !SelectAll;
        }

        /// <summary>
        /// Keeps the span at most 30 days by moving the start, never the end. Example: ResetFilters
        /// sets the end to the last tick of today and the start to 31 days back, a span of about 32
        /// days. So the start becomes the end minus 30 days, the last tick of the day 30 days back,
        /// and documents from 29 days back onward pass. The re-entered setter then sees exactly 30
        /// days and stops.
        /// </summary>
        private void EnforceMaxRange()
        {
            if (FilterStartDate.HasValue && FilterEndDate.HasValue)
            {
                if ((FilterEndDate.Value - FilterStartDate.Value).TotalDays > 30)
                    FilterStartDate = FilterEndDate.Value.AddDays(-30);
            }
        }

        public DownloadTabViewModel(IDocumentService documentService,
            IFileDownloadService fileDownloadService,
            ISettingsService settingsService)
        {
            _documentService = documentService;
            _fileDownloadService = fileDownloadService;

            DownloadSelectedCommand = new AsyncRelayCommand(DownloadSelectedAsync);
            DownloadSingleCommand = new AsyncRelayCommand<DocumentDownloadModel>(DownloadSingleAsync);
            // RelayCommand here resolves to the class declared in this namespace, which C# prefers
            // over the toolkit type imported by the using directive; both AsyncRelayCommand forms
            // come from the toolkit.
            ApplyFilterCommand = new RelayCommand(() => DocumentsView.Refresh());
            ResetFilterCommand = new RelayCommand(() =>
            {
                ResetFilters();
            });

            SetTodayFilterCommand = new RelayCommand(SetTodayFilter);

            SetAllFilterCommand = new RelayCommand(SetAllFilter);

            SetLast7DaysCommand = new RelayCommand(SetLast7Days);

            SelectAllCommand = new RelayCommand(SelectAllFunc);
            LoadDocumentsCommand = new RelayCommand(LoadDocument);

            _settingsService = settingsService;

            // From here on, every Refresh of DocumentsView runs FilterDocuments on each item.
            DocumentsView.Filter = FilterDocuments;
        }

        /// <summary>
        /// The end is set before the start, so the clamp compares the new start with today's end;
        /// the 31-day start is then pulled in to 30 days, as traced at EnforceMaxRange.
        /// </summary>
        private void ResetFilters()
        {
            DateTime today = DateTime.Today;
            FilterEndDate = today.AddDays(1).AddTicks(-1);
            FilterStartDate = today.AddDays(-31);
            DocumentsView.Refresh();
        }

        private void LoadDocument()
        {
            _ = LoadDocumentsAsync();
        }

        /// <summary>
        /// Like ResetFilters, but it also clears the search text and deselects every loaded row;
        /// the date window is the widest the clamp allows, not unbounded.
        /// </summary>
        private void SetAllFilter()
        {
            DateTime today = DateTime.Today;
            FilterEndDate = today.AddDays(1).AddTicks(-1);
            FilterStartDate = today.AddDays(-31);
            FilterText = "";
            SelectAll = false;
            DocumentsView.Refresh();
        }

        private void SetTodayFilter()
        {
            DateTime today = DateTime.Today;
            FilterStartDate = today;                    // Today 00:00:00
            FilterEndDate = today.AddDays(1).AddTicks(-1); // Today 23:59:59.999
            DocumentsView.Refresh();
        }

        private void SetLast7Days()
        {
            DateTime today = DateTime.Today;
            FilterEndDate = today.AddDays(1).AddTicks(-1);
            FilterStartDate = today.AddDays(-7);        // last 7 days inclusive
            DocumentsView.Refresh();
        }

        /// <summary>
        /// The loop runs fire-and-forget with the new token, and its first pass starts at once
        /// rather than after two minutes.
        /// </summary>
        private void StartAutoRefresh()
        {
            _cts = new CancellationTokenSource();
            _ = AutoRefreshLoop(_cts.Token);
        }

        private void StopAutoRefresh()
        {
            _cts?.Cancel();
        }

        /// <summary>
        /// Runs a refresh pass, then waits two minutes, until cancelled. Errors from a pass go to
        /// the console and the loop continues. A cancel during the wait makes Task.Delay throw,
        /// which ends the loop's task.
        /// </summary>
        private async Task AutoRefreshLoop(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                if (!_isRefreshing)
                {
                    _isRefreshing = true;
                    try
                    {
                        await RefreshIfChangedAsync();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Auto refresh error: {ex}");
                    }
                    finally
                    {
                        _isRefreshing = false;
                    }
                }

                await Task.Delay(TimeSpan.FromMinutes(2), token);
            }
        }

        /// <summary>
        /// Fetches the current documents and downloads into the default folder each one whose
        /// normalized key is not yet in _downloadedKeys, then records the successes, saves the set
        /// once and rebuilds Documents. When nothing is new, or no default folder is set, it
        /// returns before any download or rebuild, so the visible list keeps its old rows. A failed
        /// download leaves its key out, so the next pass tries that document again.
        /// </summary>
        private async Task RefreshIfChangedAsync()
        {
            var docs = await _documentService.GetAvailableDocumentsAsync(AllUsers);

            var newDocs = new List<DocumentDownloadModel>();
            foreach (var d in docs)
            {
                var copy = new DocumentDownloadModel
                {
                    FileName = d.FileName,
                    UserLevel = d.UserLevel,
                    TemplateName = d.TemplateName,
                    UserName = d.UserName,
                    DateTime = d.DateTime
                };
                var key = GetKey(copy);
                if (!_downloadedKeys.Contains(key))
                    newDocs.Add(copy);
            }

            if (newDocs.Count == 0) return;

            var downloadFolder = _settingsService.Current.DefaultDownloadFolder;
            if (string.IsNullOrWhiteSpace(downloadFolder)) return;

            foreach (var doc in newDocs)
            {
                var success = await _fileDownloadService.DownloadAsync(doc, downloadFolder);
                if (success)
                {
                    // remember that this file is downloaded so it won't show in next refresh
                    var key = GetKey(doc);
                    _downloadedKeys.Add(key);
                }
            }
            // Saved once after the loop, even when every download failed.
            SaveDownloadedKeys();

            // Documents is bound to the UI, so it must be changed on the dispatcher thread. Like
            // LoadDocumentsAsync, this rebuild honours the Downloaded toggle; selections are kept.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Selection is remembered by normalized key because the rebuilt rows are new
                // objects.
                var selectedKeys = Documents.Where(x => x.IsSelected).Select(GetKey).ToHashSet();
                Documents.Clear();
                foreach (var d in docs)
                {
                    var key = GetKey(d);
                    if (!Downloaded && _downloadedKeys.Contains(key))
                        continue;
                    var copy = new DocumentDownloadModel
                    {
                        FileName = d.FileName,
                        UserLevel = d.UserLevel,
                        TemplateName = d.TemplateName,
                        UserName = d.UserName,
                        DateTime = d.DateTime,
                        IsDownloaded = _downloadedKeys.Contains(key),
                        IsSelected = selectedKeys.Contains(key)
                    };
                    Documents.Add(copy);
                }
                DocumentsView?.Refresh();
            });
        }

        /// <summary>
        /// Trims, lower-cases with the invariant culture and turns null into an empty string; for
        /// example " Report.PDF " becomes "report.pdf", so keys match regardless of case and
        /// surrounding spaces.
        /// </summary>
        private string Normalize(string s) => s?.Trim().ToLowerInvariant() ?? "";

        /// <summary>
        /// Identity of a downloaded document, used as the HashSet element and as the JSON shape of
        /// the saved list; its properties are settable so the JSON deserializer can fill them.
        /// </summary>
        public class DownloadedKey
        {
            public string FileName { get; set; }
            public string TemplateName { get; set; }
            public string UserName { get; set; }

            // Equality is required so the HashSet can detect duplicates
            public override bool Equals(object obj)
            {
                // The fields are compared with ordinal string equality, so matching depends on
                // GetKey having normalized them first.
                if (obj is not DownloadedKey other) return false;
                return FileName == other.FileName &&
                       TemplateName == other.TemplateName &&
                       UserName == other.UserName;
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(FileName, TemplateName, UserName);
            }
        }

        /// <summary>
        /// Replaces the in-memory set with the file's contents when the file exists; a missing file
        /// or a null deserialization result leaves the current set. Read or parse errors are not
        /// caught here and end up in the task returned by InitializeAsync.
        /// </summary>
        private void LoadDownloadedKeys()
        {
            if (File.Exists(_downloadedFilePath))
            {
                var json = File.ReadAllText(_downloadedFilePath);
                var list = System.Text.Json.JsonSerializer.Deserialize<List<DownloadedKey>>(json);
                if (list != null)
                    _downloadedKeys = list.ToHashSet();
            }
        }

        /// <summary>
        /// Rewrites the whole file each time, as an indented JSON array of the full set.
        /// </summary>
        private void SaveDownloadedKeys()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_downloadedFilePath));
            var json = System.Text.Json.JsonSerializer.Serialize(
                _downloadedKeys,
                new System.Text.Json.JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(_downloadedFilePath, json);
        }

        /// <summary>
        /// Builds a fresh key from the three normalized fields. UserLevel and DateTime are not part
        /// of it, so two documents that differ only in those count as the same download.
        /// </summary>
        private DownloadedKey GetKey(DocumentDownloadModel d) => new()
        {
            FileName = Normalize(d.FileName),
            TemplateName = Normalize(d.TemplateName),
            UserName = Normalize(d.UserName)
        };

        public async Task InitializeAsync()
        {
            // The downloaded keys are read first, so this first load already marks or hides
            // downloaded items.
            LoadDownloadedKeys();
            await LoadDocumentsAsync();
            // Setting AutoRefreshEnabled after the first load starts the loop when AutoDownload is
            // on, and that loop's first pass runs immediately.
            var settings = App.AppHost.Services.GetRequiredService<ISettingsService>().Current;

            AutoRefreshEnabled = settings.AutoDownload;

            // Removing before adding keeps a single handler when InitializeAsync runs more than
            // once.
            _settingsService.Current.PropertyChanged -= OnSettingsChanged;
            _settingsService.Current.PropertyChanged += OnSettingsChanged;
        }

        /// <summary>
        /// Copies later changes of the AutoDownload setting into AutoRefreshEnabled, which starts
        /// or stops the loop; changes to other settings are ignored.
        /// </summary>
        private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AppSettings.AutoDownload))
            {
                var settings = _settingsService.Current;
                if (settings.AutoDownload != AutoRefreshEnabled)
                    AutoRefreshEnabled = settings.AutoDownload;
            }
        }

        /// <summary>
        /// Counts document loads, so only the latest one fills the list.
        /// </summary>
        private int _documentLoads;

        public async Task LoadDocumentsAsync()
        {
            // Each call takes a new number, and a call whose number is no longer the latest after
            // the fetch drops its results. Example: calls 1 and 2 start, and call 1's fetch
            // returns after call 2 began; 1 != 2, so call 1 adds nothing and leaves IsBusy for
            // call 2 to clear.
            var load = ++_documentLoads;
            try
            {
                IsBusy = true;

                // The list is emptied before the fetch, so no rows show while loading; resetting
                // SelectAll afterwards only changes the flag, because no rows remain.
                Documents.Clear();
                SelectAll = false;

                var docs = await _documentService.GetAvailableDocumentsAsync(AllUsers);
                if (load != _documentLoads)
                    return;
                foreach (var d in docs)
                {
                    var key = GetKey(d);
                    bool isDownloaded = _downloadedKeys.Contains(key);

                    //  Only filter out downloaded files when Downloaded == false
                    if (!Downloaded && isDownloaded)
                        continue;

                    Documents.Add(new DocumentDownloadModel
                    {
                        FileName = d.FileName,
                        UserLevel = d.UserLevel,
                        TemplateName = d.TemplateName,
                        UserName = d.UserName,
                        DateTime = d.DateTime,
                        IsDownloaded = isDownloaded
                    });
                }


                DocumentsView?.Refresh();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading documents: {ex}");
                StatusMessage = "❌ Error loading documents: " + ex.Message;
            }
            finally
            {
                if (load == _documentLoads)
                    IsBusy = false;
            }
        }

        /// <summary>
        /// Decides visibility in DocumentsView. Non-model items are hidden; a row must contain the
        /// search text in one of its three names and fall within the date range, while blank text
        /// and unset dates impose nothing. The start is inclusive. The end test uses the midnight
        /// after FilterEndDate's date, so an end of day D at 00:00 and an end at D's last tick both
        /// admit all of day D.
        /// </summary>
        private bool FilterDocuments(object obj)
        {
            if (obj is not DocumentDownloadModel doc)
                return false;

            // --- Filter by search text ---
            if (!string.IsNullOrWhiteSpace(FilterText))
            {
                // Both sides are lower-cased with the invariant culture, so case is ignored; the
                // text is not trimmed, so its spaces must match too.
                var text = FilterText.ToLowerInvariant();
                // A missing FileName, TemplateName or UserName matches no text.
                if (!(doc.FileName?.ToLowerInvariant().Contains(text) == true ||
                      doc.TemplateName?.ToLowerInvariant().Contains(text) == true ||
                      doc.UserName?.ToLowerInvariant().Contains(text) == true))
                    return false;
            }

            // --- Filter by From date ---
            if (FilterStartDate.HasValue && doc.DateTime < FilterStartDate.Value)
                return false;

            // --- Filter by To date (inclusive end of day) ---
            if (FilterEndDate.HasValue && doc.DateTime >= FilterEndDate.Value.Date.AddDays(1))
                return false;

            return true;
        }

        /// <summary>
        /// Downloads the checked rows the current filter shows into a folder the user picks. The
        /// dialog opens in the default download folder when that exists and in My Documents
        /// otherwise. Only when the service reports overall success are all of them marked
        /// downloaded and saved; on a reported failure none of them is recorded.
        /// </summary>
        public async Task DownloadSelectedAsync()
        {
            // Only the selected documents that the filters show.
            var selected = DocumentsView.Cast<DocumentDownloadModel>().Where(d => d.IsSelected).ToList();
            if (selected.Count == 0)
                return;

            var settings = App.AppHost.Services.GetRequiredService<ISettingsService>();
            string initialDir = settings.Current.DefaultDownloadFolder;

            var dlg = new OpenFolderDialog
            {
                Title = "Select folder to save downloaded files:",
                InitialDirectory = Directory.Exists(initialDir)
                    ? initialDir
                    : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
            };

            // Cancelling the dialog, or getting an empty folder name, returns before any busy flag
            // is set.
            if (dlg.ShowDialog() != true || string.IsNullOrWhiteSpace(dlg.FolderName))
                return;

            var selectedFolder = dlg.FolderName;
            IsBusy = true;
            IsDownloading = true;
            StatusMessage = $"Downloading {selected.Count} file(s)...";

            try
            {
                var downloadSuccess = await _fileDownloadService.DownloadMultipleAsync(selected, selectedFolder);

                StatusMessage = downloadSuccess
                    ? $"✅ {selected.Count} file(s) downloaded successfully."
                    : "❌ Failed to download one or more files.";

                if (!downloadSuccess)
                    return;

                // Mark all as downloaded and save keys
                foreach (var doc in selected)
                {
                    var key = GetKey(doc);
                    _downloadedKeys.Add(key);
                    doc.IsDownloaded = true;
                }
                SaveDownloadedKeys();
                DocumentsView.Refresh();
            }
            catch (Exception ex)
            {
                StatusMessage = "❌ Error downloading files: " + ex.Message;
            }
            finally
            {
                IsBusy = false;
                IsDownloading = false;
                // The four-second status wait runs inside finally, so the returned task, and with
                // it the command, completes only after the message is cleared.
                await ResetStatusAsync();
            }
        }

        /// <summary>
        /// Follows the same folder prompt and status flow as DownloadSelectedAsync for one
        /// document, which arrives as the command parameter; on success its key is recorded and
        /// saved at once.
        /// </summary>
        public async Task DownloadSingleAsync(DocumentDownloadModel doc)
        {
            var settings = App.AppHost.Services.GetRequiredService<ISettingsService>();
            string initialDir = settings.Current.DefaultDownloadFolder;

            var dlg = new OpenFolderDialog
            {
                Title = "Select folder to save downloaded files:",
                InitialDirectory = Directory.Exists(initialDir)
                    ? initialDir
                    : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
            };

            if (dlg.ShowDialog() != true || string.IsNullOrWhiteSpace(dlg.FolderName))
                return;

            var selectedFolder = dlg.FolderName;
            IsBusy = true;
            IsDownloading = true;
            StatusMessage = $"Downloading {doc.FileName}...";

            try
            {
                var success = await _fileDownloadService.DownloadAsync(doc, selectedFolder);
                if (success)
                {
                    StatusMessage = $"✅ {doc.FileName} downloaded successfully.";

                    // Mark this file as downloaded
                    var key = GetKey(doc);
                    _downloadedKeys.Add(key);
                    SaveDownloadedKeys();

                    doc.IsDownloaded = true;
                    DocumentsView.Refresh();
                }
                else
                {
                    StatusMessage = $"❌ Failed to download {doc.FileName}.";
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"❌ Error downloading {doc.FileName}: {ex.Message}";
            }
            finally
            {
                IsBusy = false;
                IsDownloading = false;
                await ResetStatusAsync();
            }
        }

        /// <summary>
        /// Clears the message four seconds later without checking its text, so a message set by
        /// another operation in that window is cleared as well.
        /// </summary>
        private async Task ResetStatusAsync()
        {
            await Task.Delay(4000);
            StatusMessage = string.Empty;
        }
    }
}
