using System.Collections.ObjectModel;
using System.ComponentModel;
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;

namespace Braravik.Desktop.ViewModels
{
    /// <summary>
    /// Backs the automation tab: the rules that watch folders, the templates they upload with, and
    /// the selected rule's answers to its template's questions.
    /// </summary>
    public class AutomationTabViewModel : BaseViewModel
    {
        private readonly ITemplateService _templateService;
        private readonly IPicklistService _picklistService;
        private readonly IWatcherService _watcherService;
        private bool _persistedRulesLoaded;

        public ObservableCollection<WorkFlowResponse> Templates { get; } = new();
        public ObservableCollection<AutomationRuleViewModel> AutomationRules { get; } = new();

        /// <summary>
        /// The selected rule's template questions; DefaultValue holds the rule's answer.
        /// </summary>
        public ObservableCollection<QuestionModel> Questions { get; } = new();

        public IReadOnlyList<string> PostActions { get; } = new[] { "None", "Delete", "Move" };

        private AutomationRuleViewModel? _selectedAutomationRule;
        public AutomationRuleViewModel? SelectedAutomationRule
        {
            get => _selectedAutomationRule;
            set
            {
                var previous = _selectedAutomationRule;
                if (!SetProperty(ref _selectedAutomationRule, value))
                    return;
                if (previous != null)
                    previous.PropertyChanged -= OnRuleChanged;
                if (value != null)
                    value.PropertyChanged += OnRuleChanged;
                _ = LoadQuestionsAsync();
            }
        }

        private string _statusMessage = string.Empty;
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public AutomationTabViewModel(ITemplateService templateService, IPicklistService picklistService, IWatcherService watcherService)
        {
            _templateService = templateService;
            _picklistService = picklistService;
            _watcherService = watcherService;
        }

        public async Task InitializeAsync()
        {
            await LoadTemplatesAsync();
            await LoadAutomationRulesAsync();
        }

        /// <summary>
        /// Clearing the list makes the template list write null into the shown rule, so each
        /// rule's template is noted first and pointed at the reloaded template of the same id.
        /// </summary>
        public async Task LoadTemplatesAsync()
        {
            var kept = AutomationRules.Select(r => (Rule: r, Template: r.SelectedTemplate)).ToList();
            Templates.Clear();
            try
            {
                foreach (var t in await _templateService.GetTemplatesAsync())
                    Templates.Add(t);
            }
            catch (Exception ex)
            {
                // With the service out of reach, the rules keep their own templates and still load.
                StatusMessage = "Failed to load templates: " + ex.Message;
            }
            foreach (var (rule, template) in kept)
                rule.SelectedTemplate = ListedTemplate(template);
        }

        /// <summary>
        /// The listed template with the same id, so the template list shows it as selected; the
        /// template itself when none is listed.
        /// </summary>
        private WorkFlowResponse? ListedTemplate(WorkFlowResponse? template) =>
            Templates.FirstOrDefault(t => t.Id == template?.Id) ?? template;

        /// <summary>
        /// The rules saved before are mapped, and so started, the first time only; after that the
        /// list is read back from the watcher service. Each rule's template is pointed at the
        /// listed template of the same id, so the template list shows it as selected.
        /// </summary>
        public async Task LoadAutomationRulesAsync()
        {
            if (!_persistedRulesLoaded)
            {
                _persistedRulesLoaded = true;
                await _watcherService.LoadPersistedWatchersAsync();
            }

            var selectedGuid = SelectedAutomationRule?.Guid;
            AutomationRules.Clear();
            foreach (var rule in _watcherService.GetRules())
            {
                rule.SelectedTemplate = ListedTemplate(rule.SelectedTemplate);
                AutomationRules.Add(rule);
            }
            SelectedAutomationRule = AutomationRules.FirstOrDefault(r => r.Guid == selectedGuid) ?? AutomationRules.FirstOrDefault();
        }

        public void AddAutomationRule()
        {
            var rule = new AutomationRuleViewModel { Name = $"Rule {AutomationRules.Count + 1}" };
            AutomationRules.Add(rule);
            SelectedAutomationRule = rule;
        }

        public async Task RemoveSelectedAutomationRuleAsync()
        {
            var rule = SelectedAutomationRule;
            if (rule == null)
                return;
            AutomationRules.Remove(rule);
            SelectedAutomationRule = AutomationRules.FirstOrDefault();
            await _watcherService.RemoveWatcherAsync(rule.Guid);
        }

        /// <summary>
        /// Takes the answers into the rule, then maps its watcher, which starts it when enabled and
        /// saves every rule.
        /// </summary>
        public async Task SaveAndStartSelectedAutomationAsync()
        {
            var rule = SelectedAutomationRule;
            if (rule == null)
                return;

            rule.AnswersRaw.Clear();
            foreach (var q in Questions)
                rule.AnswersRaw[q.TagName] = q.DefaultValue ?? string.Empty;

            try
            {
                await _watcherService.MapFolderAsync(rule);
                StatusMessage = $"Rule '{rule.Name}' saved.";
            }
            catch (Exception ex)
            {
                StatusMessage = ex.Message;
            }
        }

        private void OnRuleChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AutomationRuleViewModel.SelectedTemplate))
                _ = LoadQuestionsAsync();
        }

        /// <summary>
        /// Counts question loads, so a load that a newer one has overtaken stops adding.
        /// </summary>
        private int _questionLoads;

        /// <summary>
        /// Copies the selected rule's template questions with the rule's answers, and loads their
        /// picklist choices as the Upload tab does.
        /// </summary>
        private async Task LoadQuestionsAsync()
        {
            var load = ++_questionLoads;
            Questions.Clear();
            var rule = SelectedAutomationRule;
            if (rule?.SelectedTemplate?.WorkflowQuestions == null)
                return;

            foreach (var q in rule.SelectedTemplate.WorkflowQuestions)
            {
                var answer = new QuestionModel
                {
                    TagName = q.TagName,
                    Question = q.Question,
                    PicklistId = q.PicklistId,
                    DefaultValue = rule.AnswersRaw.TryGetValue(q.TagName, out var saved) ? saved : q.DefaultValue
                };
                if (!string.IsNullOrWhiteSpace(q.PicklistId))
                {
                    try
                    {
                        foreach (var item in await _picklistService.GetItemsAsync(q.PicklistId))
                            answer.PicklistItems.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Failed to load picklist {q.PicklistId}: {ex.Message}");
                    }
                }
                if (load != _questionLoads)
                    return;
                Questions.Add(answer);
            }
        }
    }
}
