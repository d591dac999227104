using System.Text.Json;
using System.Text.Json.Nodes;
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;
using Braravik.Desktop.ViewModels;

namespace Braravik.Desktop.ViewModels
{
    /// <summary>
    /// Test-only stand-in for the WPF Upload tab view model that WatcherService hands files to.
    /// </summary>
    public class UploadTabViewModel
    {
        public List<string> Added { get; } = new();
        /// <summary>
        /// Tests read Added under the same lock, since paths can arrive while they poll.
        /// </summary>
        public void AddFiles(IEnumerable<string> paths) { lock (Added) Added.AddRange(paths); }
    }
}

namespace Braravik.Tests
{
    /// <summary>
    /// WatcherService keeps its rules in watchers.json beside the executable: each test starts and
    /// ends without it.
    /// </summary>
    public class AutomationTests : IDisposable
    {
        private static readonly string WatchersFile = Path.Combine(AppContext.BaseDirectory, "watchers.json");
        /// <summary>
        /// A fresh subfolder per test keeps the files of different tests and runs apart.
        /// </summary>
        private readonly string _folder = Path.Combine(StandIn.RunFolder, "watch-" + Guid.NewGuid().ToString("N"));
        private readonly List<WatcherService> _watchers = new();

        /// <summary>
        /// File.Delete raises no error when the file is missing, so a clean start needs no check.
        /// </summary>
        public AutomationTests() => File.Delete(WatchersFile);

        public void Dispose()
        {
            foreach (var watcher in _watchers)
                watcher.Dispose();
            File.Delete(WatchersFile);
        }

        private async Task<(AutomationTabViewModel Tab, UploadTabViewModel Upload, WatcherService Watcher)> TabAsync(Client? client = null)
        {
            client ??= await StandIn.SignedInAsync(StandIn.UserEmail, StandIn.UserPassword);
            var upload = new UploadTabViewModel();
            var watcher = new WatcherService(client.Upload, upload);
            _watchers.Add(watcher);
            var tab = new AutomationTabViewModel(client.Templates, client.Picklists, watcher);
            await tab.InitializeAsync();
            return (tab, upload, watcher);
        }

        /// <summary>
        /// Returns the metadata object of the first stored document with this file name, or null if
        /// none was uploaded. Every meta.json is parsed on each call.
        /// </summary>
        private static JsonElement? StoredMetadata(string fileName) =>
            Directory.EnumerateFiles(StandIn.DocumentsFolder, "meta.json", SearchOption.AllDirectories)
                .Select(p => JsonDocument.Parse(File.ReadAllText(p)).RootElement)
                .Where(m => m.GetProperty("fileName").GetString() == fileName)
                .Select(m => (JsonElement?)m.GetProperty("metadata"))
                .FirstOrDefault();

        [Theory]
        [InlineData("Move")]
        [InlineData("Delete")]
        public async Task A_new_file_is_uploaded_with_the_rules_answers_then_moved_or_deleted(string postAction)
        {
            var (tab, _, _) = await TabAsync();
            tab.AddAutomationRule();
            var rule = tab.SelectedAutomationRule!;
            rule.FolderPath = _folder;
            rule.MoveTo = Path.Combine(_folder, "done");
            rule.PostAction = postAction;
            rule.Extensions.Single(e => e.Extension == ".pdf").IsSelected = true;
            rule.SelectedTemplate = tab.Templates.Single(t => t.Id == "tpl-invoices");
            // Saving waits until both questions and the three picklist items have loaded.
            Assert.True(await StandIn.WaitForAsync(() => tab.Questions.Count == 2 && tab.Questions[1].PicklistItems.Count == 3));
            tab.Questions.Single(q => q.TagName == "InvoiceNumber").DefaultValue = "INV-99";
            await tab.SaveAndStartSelectedAutomationAsync();

            var name = $"scan-{Guid.NewGuid():N}.pdf";
            var path = StandIn.WriteFile(_folder, name, "scanned");

            // The file disappears in both cases, either moved into MoveTo or deleted.
            Assert.True(await StandIn.WaitForAsync(() => !File.Exists(path)));
            // Only Move leaves the file under done; Delete leaves no copy.
            Assert.Equal(postAction == "Move", File.Exists(Path.Combine(rule.MoveTo, name)));
            var metadata = StoredMetadata(name);
            Assert.NotNull(metadata);
            Assert.Equal("INV-99", metadata!.Value.GetProperty("InvoiceNumber").GetString());
            // The test never sets Department, so its stored value shows that the answer already on
            // an untouched question is uploaded too.
            Assert.Equal("Finance", metadata.Value.GetProperty("Department").GetString());
        }

        [Fact]
        public async Task Files_of_unselected_extensions_of_disabled_rules_and_that_fail_to_upload_are_left_alone()
        {
            var (tab, _, _) = await TabAsync();
            var template = tab.Templates.First();
            tab.AddAutomationRule();
            var pdfOnly = tab.SelectedAutomationRule!;
            pdfOnly.FolderPath = Path.Combine(_folder, "pdf-only");
            pdfOnly.PostAction = "Delete";
            pdfOnly.SelectedTemplate = template;
            pdfOnly.Extensions.Single(e => e.Extension == ".pdf").IsSelected = true;
            await tab.SaveAndStartSelectedAutomationAsync();
            tab.AddAutomationRule();
            var disabled = tab.SelectedAutomationRule!;
            disabled.FolderPath = Path.Combine(_folder, "disabled");
            disabled.PostAction = "Delete";
            disabled.SelectedTemplate = template;
            disabled.IsEnabled = false;
            await tab.SaveAndStartSelectedAutomationAsync();
            tab.AddAutomationRule();
            var refused = tab.SelectedAutomationRule!;
            refused.FolderPath = Path.Combine(_folder, "refused");
            refused.PostAction = "Delete";
            // The server does not know this id, so upload-metadata answers BadRequest and this
            // rule's file is never uploaded.
            refused.SelectedTemplate = new WorkFlowResponse { Id = "tpl-missing", Name = "Missing" };
            await tab.SaveAndStartSelectedAutomationAsync();

            // One file per case: a wrong extension, a disabled rule, a refused upload, and one
            // that should be taken.
            var note = StandIn.WriteFile(pdfOnly.FolderPath, $"note-{Guid.NewGuid():N}.txt", "text");
            var ignored = StandIn.WriteFile(disabled.FolderPath, $"off-{Guid.NewGuid():N}.pdf", "pdf");
            var unsent = StandIn.WriteFile(refused.FolderPath, $"unsent-{Guid.NewGuid():N}.pdf", "pdf");
            var taken = StandIn.WriteFile(pdfOnly.FolderPath, $"taken-{Guid.NewGuid():N}.pdf", "pdf");

            // One queue uploads in order, so once the later file is gone the others were passed over.
            Assert.True(await StandIn.WaitForAsync(() => !File.Exists(taken)));
            // The extra wait gives any wrongly processed file time to vanish before the checks.
            await Task.Delay(500);
            Assert.True(File.Exists(note));
            Assert.True(File.Exists(ignored));
            Assert.True(File.Exists(unsent));
            Assert.Null(StoredMetadata(Path.GetFileName(note)));
            Assert.Null(StoredMetadata(Path.GetFileName(ignored)));
        }

        [Fact]
        public async Task Without_auto_upload_existing_and_new_files_join_the_upload_tab()
        {
            var (tab, upload, _) = await TabAsync();
            // Written before the rule starts, so it can reach the upload tab only through
            // LoadExisting.
            var existing = StandIn.WriteFile(_folder, "existing.pdf", "already there");
            tab.AddAutomationRule();
            var rule = tab.SelectedAutomationRule!;
            rule.FolderPath = _folder;
            // With AutoUpload off, files are added to the upload tab instead of being sent, and
            // they stay in place.
            rule.AutoUpload = false;
            rule.LoadExisting = true;
            await tab.SaveAndStartSelectedAutomationAsync();

            var arrived = StandIn.WriteFile(_folder, "arrived.pdf", "new");

            Assert.True(await StandIn.WaitForAsync(() => { lock (upload.Added) return upload.Added.Contains(arrived); }));
            lock (upload.Added) Assert.Contains(existing, upload.Added);
            Assert.True(File.Exists(arrived));
            Assert.Null(StoredMetadata("arrived.pdf"));
        }

        [Fact]
        public async Task Saved_rules_come_back_with_their_fields_at_the_next_start()
        {
            var (tab, _, watcher) = await TabAsync();
            tab.AddAutomationRule();
            var rule = tab.SelectedAutomationRule!;
            rule.Name = "Invoices inbox";
            rule.FolderPath = _folder;
            rule.MoveTo = Path.Combine(_folder, "done");
            rule.PostAction = "Move";
            rule.AutoUpload = false;
            rule.Extensions.Single(e => e.Extension == ".tif").IsSelected = true;
            // Picked while the first one's picklist still loads: only the second's questions stay.
            rule.SelectedTemplate = tab.Templates.Single(t => t.Id == "tpl-invoices");
            rule.SelectedTemplate = tab.Templates.Single(t => t.Id == "tpl-contracts");
            Assert.True(await StandIn.WaitForAsync(() => tab.Questions.Any(q => q.PicklistItems.Count > 0)));
            // The extra half second lets the abandoned template's late picklist load finish, so a
            // stale result replacing the questions would show here.
            await Task.Delay(500);
            Assert.Equal(new[] { "Customer", "ContractType" }, tab.Questions.Select(q => q.TagName));
            tab.Questions[0].DefaultValue = "ACME";
            await tab.SaveAndStartSelectedAutomationAsync();
            // Disposing stands in for the app closing before a new tab reads the rules back.
            watcher.Dispose();
            // A rule saved ahead of it whose folder can't be reached no longer holds it back.
            var saved = JsonNode.Parse(File.ReadAllText(WatchersFile))!.AsArray();
            var unreachable = saved[0]!.DeepClone();
            unreachable["Guid"] = Guid.NewGuid().ToString();
            // WriteFile makes offline a file, so a folder beneath it can never be created or
            // watched.
            unreachable["FolderPath"] = Path.Combine(StandIn.WriteFile(_folder, "offline", ""), "inbox");
            saved.Insert(0, unreachable);
            File.WriteAllText(WatchersFile, saved.ToJsonString());

            var (next, _, _) = await TabAsync();

            // Only the original rule is loaded; the unreachable copy placed ahead of it is left
            // out.
            var back = Assert.Single(next.AutomationRules);
            Assert.Same(back, next.SelectedAutomationRule);
            Assert.Equal(rule.Guid, back.Guid);
            Assert.Equal("Invoices inbox", back.Name);
            Assert.Equal(_folder, back.FolderPath);
            Assert.Equal(rule.MoveTo, back.MoveTo);
            Assert.Equal("Move", back.PostAction);
            Assert.False(back.AutoUpload);
            Assert.True(back.IsEnabled);
            Assert.Equal(new[] { ".tif" }, back.Extensions.Where(e => e.IsSelected).Select(e => e.Extension));
            // Assert.Same shows that the rule is linked to the freshly fetched template object,
            // not to a copy read from the file.
            Assert.Same(next.Templates.Single(t => t.Id == "tpl-contracts"), back.SelectedTemplate);
            // The saved answer comes back keyed by the question's tag name.
            Assert.Equal("ACME", back.AnswersRaw["Customer"]);
            Assert.True(await StandIn.WaitForAsync(() => next.Questions.Count == 2));
            Assert.Equal("ACME", next.Questions[0].DefaultValue);
        }

        [Fact]
        public async Task Saved_rules_still_start_when_the_templates_cannot_be_fetched()
        {
            var (tab, _, watcher) = await TabAsync();
            tab.AddAutomationRule();
            tab.SelectedAutomationRule!.FolderPath = _folder;
            tab.SelectedAutomationRule.AutoUpload = false;
            await tab.SaveAndStartSelectedAutomationAsync();
            watcher.Dispose();
            // Every connection attempt fails, so template and picklist calls fail even though the
            // client holds valid tokens.
            var offline = new Client(new HttpClient(new SocketsHttpHandler { ConnectCallback = (_, _) => throw new HttpRequestException("offline") }));
            var tokens = (await StandIn.Join().Api.LoginAsync(StandIn.UserEmail, StandIn.UserPassword))!;
            // The tokens come from a login on a working client, and ExpiresAt is set ten minutes
            // ahead so they count as unexpired.
            tokens.ExpiresAt = DateTimeOffset.Now.AddMinutes(10);
            await offline.Auth.SetTokensAsync(tokens);

            var (next, upload, _) = await TabAsync(offline);

            Assert.Single(next.AutomationRules);
            var arrived = StandIn.WriteFile(_folder, "arrived.pdf", "new");
            // The rule still watches its folder: with AutoUpload off, the new file reaches the
            // upload tab without any server call.
            Assert.True(await StandIn.WaitForAsync(() => { lock (upload.Added) return upload.Added.Contains(arrived); }));
        }
    }
}
