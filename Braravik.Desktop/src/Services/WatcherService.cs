/*
 * Watches one folder per automation rule and feeds matching files into a single background upload
 * queue. Entries live in a dictionary keyed by rule Guid, and their rules are saved as JSON next
 * to the executable. FileSystemWatcher Created events and the optional scan of existing files both
 * add UploadJob items. One worker takes the items in order. It either uploads each file and then
 * deletes or moves it, or hands the file to the upload tab. Dispose stops the worker first and
 * then disposes every watcher.
 */
using Braravik.Desktop.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services
{
    public class WatcherService : IWatcherService, IDisposable
    {
        /// <summary>
        /// Guids that differ only in letter case map to the same entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, WatcherEntry> _map =
            new(StringComparer.OrdinalIgnoreCase);

        private readonly IUploadService _upload;
        private readonly UploadTabViewModel _uploadTabViewModel;
        /// <summary>
        /// Unbounded and first-in, first-out, since BlockingCollection uses a ConcurrentQueue by
        /// default.
        /// </summary>
        private readonly BlockingCollection<UploadJob> _uploadQueue = new();
        private readonly CancellationTokenSource _cts = new();
        /// <summary>
        /// Started in the constructor, so the consumer runs for the whole life of the service.
        /// </summary>
        private readonly Task _uploadWorker;
        private readonly string _persistPath;

        public WatcherService(IUploadService upload, UploadTabViewModel uploadTabViewModel)
        {
            _upload = upload;
            _uploadTabViewModel = uploadTabViewModel;
            _persistPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "watchers.json");

            // 🔹 مهمة واحدة ثابتة تعالج الطابور
            _uploadWorker = Task.Run(ProcessQueueAsync);
        }

        #region Public API

        /// <summary>
        /// Throws on a blank path before changing anything. It replaces any entry with the same
        /// Guid, starts the watcher only if the rule is enabled, may queue the files already there,
        /// and then saves every rule.
        /// </summary>
        public async Task MapFolderAsync(AutomationRuleViewModel rule)
        {
            if (string.IsNullOrWhiteSpace(rule.FolderPath))
                throw new ArgumentException("Folder path cannot be empty.", nameof(rule.FolderPath));

            // Creating the folder first means the FileSystemWatcher constructor gets a directory
            // that exists.
            Directory.CreateDirectory(rule.FolderPath);

            // The old entry is disposed so its watcher stops raising events before the new one
            // takes its place.
            if (_map.TryGetValue(rule.Guid, out var existing))
            {
                existing.Dispose();
                _map.TryRemove(rule.Guid, out _);
            }

            var watcher = CreateWatcher(rule);
            var entry = new WatcherEntry(rule, watcher);
            _map[rule.Guid] = entry;

            if (rule.IsEnabled)
                entry.Start();

            if (rule.LoadExisting)
            {
                try
                {
                    // Each entry may list several extensions separated by '/', and dots are added
                    // where missing: "jpg/.jpeg" gives ".jpg" and ".jpeg". With none selected,
                    // every file passes the filter below.
                    var selectedExts = rule.Extensions
                        .Where(x => x.IsSelected)
                        .SelectMany(x => x.Extension
                            .Split('/', StringSplitOptions.RemoveEmptyEntries)
                            .Select(e => e.StartsWith(".") ? e : "." + e))
                        .ToList();

                    var files = Directory.EnumerateFiles(rule.FolderPath, "*.*", SearchOption.TopDirectoryOnly)
                        .Where(f => selectedExts.Count == 0 ||
                                    selectedExts.Contains(Path.GetExtension(f), StringComparer.OrdinalIgnoreCase))
                        .ToList();

                    // Existing files are queued even when the rule is disabled, with the rule's
                    // current answers as metadata.
                    foreach (var file in files)
                        _uploadQueue.Add(new UploadJob(file, rule, rule.AnswersRaw));

                    Console.WriteLine($"[Watcher] Enqueued {files.Count} existing files for rule '{rule.Name}'.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[Watcher] Failed to load existing files: " + ex.Message);
                }
            }


            // Saving failures are logged inside SaveWatchersAsync, not thrown to the caller.
            await SaveWatchersAsync();
        }
        /// <summary>
        /// Start, Stop and Restart only switch event raising on or off, and an unknown Guid is
        /// ignored. The Created handler also checks the rule's IsEnabled before queueing.
        /// </summary>
        public Task StartWatchingAsync(string ruleGuid)
        {
            if (_map.TryGetValue(ruleGuid, out var entry))
                entry.Start();
            return Task.CompletedTask;
        }

        public Task StopWatchingAsync(string ruleGuid)
        {
            if (_map.TryGetValue(ruleGuid, out var entry))
                entry.Stop();
            return Task.CompletedTask;
        }

        public Task RestartWatcherAsync(string ruleGuid)
        {
            if (_map.TryGetValue(ruleGuid, out var entry))
            {
                entry.Stop();
                entry.Start();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The configuration is saved even when the Guid was not found.
        /// </summary>
        public async Task RemoveWatcherAsync(string ruleGuid)
        {
            if (_map.TryRemove(ruleGuid, out var entry))
                entry.Dispose();

            await SaveWatchersAsync();
        }

        public async Task SaveWatchersAsync()
        {
            try
            {
                // The rule objects themselves are serialized; LoadPersistedWatchersAsync reads
                // them back as AutomationRuleViewModel.
                var list = _map.Values.Select(x => x.Rule).ToList();
                var json = JsonSerializer.Serialize(list, new JsonSerializerOptions { WriteIndented = true });
                await File.WriteAllTextAsync(_persistPath, json);
            }
            catch (Exception ex)
            {
                Console.WriteLine("[Watcher] Failed to save configuration: " + ex.Message);
            }
        }

        /// <summary>
        /// Each rule is remapped and saved again one at a time. A rule that fails to map is logged
        /// and the rest still load. Rules with LoadExisting queue their folder's files again on
        /// every load.
        /// </summary>
        public async Task LoadPersistedWatchersAsync()
        {
            if (!File.Exists(_persistPath)) return;
            try
            {
                var json = await File.ReadAllTextAsync(_persistPath);
                var list = JsonSerializer.Deserialize<List<AutomationRuleViewModel>>(json);
                if (list == null) return;

                foreach (var rule in list)
                {
                    try { await MapFolderAsync(rule); }
                    catch (Exception ex) { Console.WriteLine($"[Watcher] Failed to load rule '{rule.Name}': {ex.Message}"); }
                }
            }


            catch (Exception ex)
            {
                Console.WriteLine("[Watcher] Failed to load configuration: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns a copied list, so callers can enumerate it while entries are added or removed.
        /// </summary>
        public IEnumerable<AutomationRuleViewModel> GetRules() => _map.Values.Select(x => x.Rule).ToList();
        #endregion

        #region Internal Logic
        /// <summary>
        /// Only Created is handled, and the watcher doesn't raise events until Start sets
        /// EnableRaisingEvents.
        /// </summary>
        private FileSystemWatcher CreateWatcher(AutomationRuleViewModel rule)
        {
            var watcher = new FileSystemWatcher(rule.FolderPath)
            {
                NotifyFilter = NotifyFilters.CreationTime | NotifyFilters.Size | NotifyFilters.FileName,
                IncludeSubdirectories = false,
                Filter = "*.*"
            };

            watcher.Created += async (s, e) =>
            {
                try
                {
                    // Waits for the file to open for reading, up to 10 tries 300 ms apart (about 3
                    // s). After the last failed try the file is still considered for queueing.
                    for (int i = 0; i < 10; i++)
                    {
                        try
                        {
                            using var _ = File.Open(e.FullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                            break;
                        }
                        catch { }
                        await Task.Delay(300);
                    }

                    // The rule is looked up again by Guid, so a replaced rule's latest settings
                    // apply and a removed rule's files are skipped.
                    if (_map.TryGetValue(rule.Guid, out var entry))
                    {
                        var latest = entry.Rule;
                        if (latest.IsEnabled)
                        {
                            var ext = Path.GetExtension(e.FullPath);
                            var selectedExts = latest.Extensions
                                .Where(x => x.IsSelected)
                                .SelectMany(x => x.Extension
                                    .Split('/', StringSplitOptions.RemoveEmptyEntries)
                                    .Select(text => text.StartsWith(".") ? text : "." + text))
                                .ToList();

                            if (!selectedExts.Any() || selectedExts.Contains(ext, StringComparer.OrdinalIgnoreCase))
                            {
                                // Metadata comes from the entry, which holds the rule's answers
                                // dictionary as it was when the folder was mapped.
                                _uploadQueue.Add(new UploadJob(e.FullPath, latest, entry.Metadata));
                            }


                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[Watcher] Error enqueuing {e.FullPath}: {ex.Message}");
                }
            };

            return watcher;
        }


        #endregion

        #region Single Task Consumer (Backpressure)
        /// <summary>
        /// Single consumer: jobs run one at a time in queue order. A failing job is logged and the
        /// loop continues. Cancelling _cts makes the consuming enumerable throw, which ends this
        /// task.
        /// </summary>
        private async Task ProcessQueueAsync()
        {
            foreach (var job in _uploadQueue.GetConsumingEnumerable(_cts.Token))
            {
                try
                {
                    await HandleUploadJob(job);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[UploadQueue] Failed to process {job.FilePath}: {ex.Message}");
                }
            }
        }

        private async Task HandleUploadJob(UploadJob job)
        {
            var (file, rule, metadata) = job;

            // Skips files that are already gone, for example ones deleted or moved while queued.
            if (!File.Exists(file))
                return;

            if (rule.AutoUpload)
            {

                // The post-action runs only after a successful upload; a failed file stays put.
                if (!await _upload.UploadFileAsync(
                    rule.SelectedTemplate.Id,
                    rule.SelectedTemplate.Name,
                    metadata,
                    file
                ))
                    return;

                // Compared with exact case: any PostAction other than "Delete", or "Move" without
                // a target folder, leaves the file where it is.
                if (rule.PostAction == "Delete")
                    TryDelete(file);
                else if (rule.PostAction == "Move" && !string.IsNullOrWhiteSpace(rule.MoveTo))
                    TryMove(file, rule.MoveTo);
            }


            else
                _uploadTabViewModel.AddFiles(new[] { file });
        }

        /// <summary>
        /// Errors are swallowed, so a locked file simply stays.
        /// </summary>
        private void TryDelete(string path)
        {
            try { File.Delete(path); } catch { }
        }

        /// <summary>
        /// The file keeps its name in the target folder. If a file with that name already exists,
        /// File.Move throws, the error is swallowed, and the source stays in place.
        /// </summary>
        private void TryMove(string filePath, string destFolder)
        {
            try
            {
                Directory.CreateDirectory(destFolder);
                string destPath = Path.Combine(destFolder, Path.GetFileName(filePath));
                File.Move(filePath, destPath);
            }
            catch { }
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Cancelling first wakes the blocked consumer. After CompleteAdding, further Add calls
        /// throw, and the Created handler logs that. The worker gets up to 2 seconds to finish
        /// before the watchers are disposed.
        /// </summary>
        public void Dispose()
        {
            _cts.Cancel();
            _uploadQueue.CompleteAdding();
            try { _uploadWorker.Wait(2000); } catch { }

            foreach (var e in _map.Values)
                e.Dispose();

            _map.Clear();
        }
        #endregion

        #region WatcherEntry
        /// <summary>
        /// Pairs a rule with its watcher. Metadata holds the same dictionary reference as the
        /// rule's AnswersRaw at construction, so in-place edits are seen but a later reassignment
        /// is not.
        /// </summary>
        private sealed class WatcherEntry : IDisposable
        {
            public AutomationRuleViewModel Rule { get; }
            public Dictionary<string, string> Metadata { get; }
            public FileSystemWatcher Watcher { get; }

            public WatcherEntry(AutomationRuleViewModel rule, FileSystemWatcher watcher)
            {
                Rule = rule;
                Metadata = rule.AnswersRaw;
                Watcher = watcher;
            }

            public void Start() => Watcher.EnableRaisingEvents = true;
            public void Stop() => Watcher.EnableRaisingEvents = false;

            /// <summary>
            /// Stops events before disposing, and ignores errors so disposing the service can carry
            /// on through every entry.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    Stop();
                    Watcher.Dispose();
                }
                catch { }
            }
        }
        #endregion
    }
    /// <summary>
    /// Deconstructed by position in HandleUploadJob, so the parameter order matters there.
    /// </summary>
    public record UploadJob(string FilePath, AutomationRuleViewModel Rule, Dictionary<string, string> Metadata);

}
