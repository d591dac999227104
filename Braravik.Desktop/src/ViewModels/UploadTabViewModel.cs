/*
 * Drives the upload tab. It loads workflow templates, fills the question list and its picklist
 * values for the selected template, and collects answers keyed by each question's tag name. Queued
 * files are uploaded against the selected template with those answers. Choosing a template starts
 * a question load without awaiting it, and a counter lets a newer load make an older one stop
 * while it still waits on picklists. The remove-after-upload preference is read from the settings
 * service at each upload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Braravik.Desktop.ViewModels;

public class UploadTabViewModel : BaseViewModel
{
    // ────────────────────────────────────────────────────────────────
    // DEPENDENCIES
    // ────────────────────────────────────────────────────────────────
    private readonly ITemplateService _templateService;
    private readonly IUploadService _uploadService;
    private readonly IPicklistService _picklistService;
    private readonly IAuthService _authService;

    // ────────────────────────────────────────────────────────────────
    // OBSERVABLE DATA
    // ────────────────────────────────────────────────────────────────
    public ObservableCollection<WorkFlowResponse> Templates { get; } = new();
    public ObservableCollection<QuestionModel> Questions { get; } = new();
    public ObservableCollection<UploadFileModel> Files { get; } = new();
    /// <summary>
    /// Maps each TagName to its answer text. OnQuestionChanged keeps it in step with each
    /// question's DefaultValue, and it is passed as is to the upload service.
    /// </summary>
    public Dictionary<string, string> Answers { get; } = new();

    // ────────────────────────────────────────────────────────────────
    // COMMANDS
    // ────────────────────────────────────────────────────────────────

    public ICommand UploadSingleCommand { get; }
    public ICommand RemoveSingleCommand { get; }
    public ICommand ClearAnswersCommand { get; }
    public ICommand ReloadTemplate { get; }

    // ────────────────────────────────────────────────────────────────
    // PROPERTIES
    // ────────────────────────────────────────────────────────────────
    private WorkFlowResponse? _selectedTemplate;
    public WorkFlowResponse? SelectedTemplate
    {
        get => _selectedTemplate;
        set
        {
            // The load is not awaited, so setting the property returns before the questions
            // appear. Overlapping loads are settled by _questionLoads.
            if (SetProperty(ref _selectedTemplate, value))
            {
                _ = LoadQuestionsAsync();
            }
        }
    }

    private bool _isBusy;
    public bool IsBusy
    {
        get => _isBusy;
        set => SetProperty(ref _isBusy, value);
    }

    private string _statusMessage = "";
    public string StatusMessage
    {
        get => _statusMessage;
        set => SetProperty(ref _statusMessage, value);
    }
    private bool _removeAfterUpload;
    public bool RemoveAfterUpload
    {
        get => _removeAfterUpload;
        set => SetProperty(ref _removeAfterUpload, value);
    }

    /// <summary>
    /// Read from the auth service on each get, so it reflects the role decoded at the last login or
    /// token set.
    /// </summary>
    public bool ShowAllUser
    {
        get => !_authService.IsUser;
    }

    // ────────────────────────────────────────────────────────────────
    // CTOR
    // ────────────────────────────────────────────────────────────────
    public UploadTabViewModel(
        ITemplateService templateService,
        IUploadService uploadService,
        IPicklistService picklistService,
        IAuthService authService)
    {
        _templateService = templateService;
        _uploadService = uploadService;
        _picklistService = picklistService;
        _authService = authService;

        // Upload and remove need a file argument and are disabled while busy; clearing answers and
        // reloading templates check only the busy flag. WPF evaluates these predicates when it
        // queries, and the RelayCommand below raises no change on its own.
        UploadSingleCommand = new RelayCommand<UploadFileModel>(async f => await UploadFileAsync(f), f => f != null && !IsBusy);
        RemoveSingleCommand = new RelayCommand<UploadFileModel>(async f => await RemoveFile(f), f => f != null && !IsBusy);
        ClearAnswersCommand = new RelayCommand<UploadFileModel>(async _ => await ClearAnswers(), f => !IsBusy);
        ReloadTemplate = new RelayCommand<UploadFileModel>(async c => await LoadTemplatesAsync(), f => !IsBusy);

    }

    // ────────────────────────────────────────────────────────────────
    // LIFECYCLE METHODS
    // ────────────────────────────────────────────────────────────────

    private async Task ClearAnswers()
    {
        // Blanks each question's value for the bound view, then empties Answers. An upload right
        // after a clear therefore sends no answers until a question is edited again.
        foreach (var q in Questions)
        {
            q.DefaultValue = string.Empty;
        }
        Answers.Clear();
    }

    public async Task InitializeAsync()
    {
        await LoadTemplatesAsync();
    }

    // ────────────────────────────────────────────────────────────────
    // LOADERS
    // ────────────────────────────────────────────────────────────────
    public async Task LoadTemplatesAsync()
    {
        try
        {
            IsBusy = true;
            // Cleared before the await, so the list stays empty if loading fails.
            Templates.Clear();

            var list = await _templateService.GetTemplatesAsync();
            foreach (var t in list)
                Templates.Add(t);

            // Selecting the first template starts its question load through the setter.
            if (Templates.Count > 0)
                SelectedTemplate = Templates[0];
        }
        catch (Exception ex)
        {
            StatusMessage = "Failed to load templates: " + ex.Message;
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Counts question loads, so a load that a newer one has overtaken stops adding.
    /// </summary>
    private int _questionLoads;

    public async Task LoadQuestionsAsync()
    {
        // Each call takes a new number, and after each picklist await the loop stops if a newer
        // load has begun. Example: load 1 waits on a picklist while the user picks another
        // template. Load 2 clears the lists and sets the counter to 2, so load 1 returns without
        // adding its questions.
        var load = ++_questionLoads;
        Questions.Clear();
        Answers.Clear();

        if (SelectedTemplate?.WorkflowQuestions == null)
            return;

        foreach (var q in SelectedTemplate.WorkflowQuestions)
        {
            // preload picklist items
            if (!string.IsNullOrWhiteSpace(q.PicklistId))
            {
                try
                {
                    var items = await _picklistService.GetItemsAsync(q.PicklistId);
                    q.PicklistItems.Clear();
                    foreach (var v in items)
                        q.PicklistItems.Add(v);
                }
                catch (Exception ex)
                {
                    // A failed picklist is only logged. The question is still added and keeps the
                    // picklist items it already had.
                    Console.WriteLine($"Failed to load picklist {q.PicklistId}: {ex.Message}");
                }
            }

            if (load != _questionLoads)
                return;

            // Removing the handler before adding it keeps a single subscription when the same
            // question object is loaded again.
            q.PropertyChanged -= OnQuestionChanged;
            q.PropertyChanged += OnQuestionChanged;

            Questions.Add(q);
            // A later question with the same tag name overwrites the earlier answer.
            Answers[q.TagName] = q.DefaultValue ?? string.Empty;
        }
    }
    private void OnQuestionChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is QuestionModel q && e.PropertyName == nameof(QuestionModel.DefaultValue))
        {
            Answers[q.TagName] = q.DefaultValue ?? string.Empty;
        }
    }

    // ────────────────────────────────────────────────────────────────
    // FILE MANAGEMENT
    // ────────────────────────────────────────────────────────────────
    public void AddFiles(IEnumerable<string> paths)
    {
        // Runs on the UI thread because Files is bound to the view. Paths already queued are
        // skipped, compared as exact strings, and that includes repeats within the same call.
        Application.Current.Dispatcher.Invoke(() =>
        {
            foreach (var p in paths)
            {
                if (!Files.Any(f => f.Path == p))
                {
                    Files.Add(new UploadFileModel
                    {
                        Path = p
                    });
                }
            }
        });
    }

    public async Task RemoveFile(UploadFileModel file)
    {
        Application.Current.Dispatcher.Invoke(() => Files.Remove(file));
    }

    public async Task UploadFileAsync(UploadFileModel file)
    {

        // Without a template, the file is left untouched and no message is shown.
        if (SelectedTemplate == null)
            return;

        file.IsUploading = true;
        file.Status = "Uploading";
        file.Message = "";
        try
        {
            // The live Answers dictionary is passed, not a copy.
            var uploaded = await _uploadService.UploadFileAsync(SelectedTemplate.Id, SelectedTemplate.Name ?? "Unknown", Answers, file.Path);

            file.IsUploaded = uploaded;
            file.Status = uploaded ? "Uploaded" : "Failed";
            file.Message = uploaded ? "Uploaded successfully" : "Upload failed";

            // Settings are fetched at each upload, so a change to RemoveAfterUpload applies from
            // the next file on.
            var settingsService = App.AppHost.Services.GetRequiredService<ISettingsService>();
            var settings = settingsService.Current;
            if (uploaded && settings.RemoveAfterUpload)
            {
                // The removal is not awaited. The success message below is still set for the file
                // being removed.
                _ = RemoveFile(file);
            }
            if (!uploaded)
            {
                StatusMessage = "Failed to Upload " + file.FileName;
                return;
            }
            StatusMessage = file.FileName + " Uploaded Successfully.";

        }
        catch (Exception ex)
        {
            // Any exception marks the file as failed with the exception text. That includes a
            // failure in the settings lookup after a successful upload, which leaves IsUploaded
            // true while Status reads Failed.
            file.Status = "Failed";
            file.Message = ex.Message;
            StatusMessage = "Failed to Upload " + file.FileName;
        }
        finally
        {
            // Runs on every path, including the early return on failure.
            file.IsUploading = false;
        }
    }
    public async Task RemoveAllDocuments()
    {
        Files.Clear();
    }

    public async Task UploadAllAsync()
    {
        if (SelectedTemplate == null || Files.Count == 0)
            return;

        StatusMessage = "";
        // While the batch runs, the command predicates return false.
        IsBusy = true;
        try
        {
            // Copied first because RemoveAfterUpload can take files out of Files during the loop,
            // and enumerating the live collection would then fail.
            var pending = Files.ToList();
            foreach (var f in pending)
            {
                // Uploads run one at a time, in queue order.
                await UploadFileAsync(f);
            }

            // Only files still queued are checked. Removed files were uploaded successfully, so
            // any failure still shows up here.
            if (Files.Any(f => f.Status == "Failed"))
            {
                StatusMessage = "Some documents failed to upload.";
            }
            else
            {
                StatusMessage = "All documents uploaded successfully.";
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    public void Reset()
    {
        Templates.Clear();
        Questions.Clear();
        Files.Clear();
        // If a template was selected, this setter starts a question load. That load clears
        // Questions and Answers and then stops on the null template.
        SelectedTemplate = null;
        IsBusy = false;
        StatusMessage = "";
    }

    /// <summary>
    /// Wraps an async delegate as a WPF command and casts the command parameter straight to T.
    /// </summary>
    public sealed class RelayCommand<T> : ICommand
    {
        private readonly Func<T?, bool> _can;
        private readonly Func<T?, Task> _exec;

        public event EventHandler? CanExecuteChanged;

        public RelayCommand(Func<T?, Task> exec, Func<T?, bool>? can = null)
        {
            _exec = exec;
            _can = can ?? (_ => true);
        }

        public bool CanExecute(object? p) => _can((T?)p);
        /// <summary>
        /// Because this is async void, exceptions thrown by the delegate are not caught here and
        /// reach the dispatcher.
        /// </summary>
        public async void Execute(object? p) => await _exec((T?)p);

        /// <summary>
        /// CanExecuteChanged fires only when this method is called.
        /// </summary>
        public void RaiseCanExecuteChanged() =>
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

}
