/*
 * Code-behind for the automation tab. It takes its view model from the application's service
 * container and turns each button click into a view-model call. The folder pickers write the
 * chosen path onto the selected rule's FolderPath or MoveTo. Refresh reloads templates and then
 * rules, and save hands off to the view model's save-and-start of the selected rule.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;
using System.Windows.Forms;
using Braravik.Desktop.Services;
using Braravik.Desktop.ViewModels;

namespace Braravik.Desktop.Views.Tabs;
public partial class AutomationTabView : System.Windows.Controls.UserControl
{
    public AutomationTabView() {
        InitializeComponent();
        // The view model is set here rather than in XAML, so every handler below checks that
        // DataContext is that type before acting.
        DataContext = App.AppHost.Services.GetRequiredService<AutomationTabViewModel>();
    }

    /* افزودن قانون جدید */
    private void OnAddRule(object sender, System.Windows.RoutedEventArgs e) {
        if (DataContext is AutomationTabViewModel vm)
            vm.AddAutomationRule();
    }
    
    /* حذف قانون انتخاب‌شده */
    private void OnRemoveRule(object sender, System.Windows.RoutedEventArgs e) {
        if (DataContext is AutomationTabViewModel vm)
            vm.RemoveSelectedAutomationRuleAsync();
    }

    private void OnBrowseAutomationFolder(object sender, System.Windows.RoutedEventArgs e) {
        // With no rule selected there is nothing to receive a path, so the dialog is never shown.
        if (DataContext is not AutomationTabViewModel vm ||
            vm.SelectedAutomationRule is null) return;

        // The using declaration disposes the WinForms dialog when the handler returns.
        // UseDescriptionForTitle shows the Description text as the window title.
        using var dlg = new FolderBrowserDialog {
            Description = "Select folder to watch",
            UseDescriptionForTitle = true
        };

        // Cancelling leaves the rule's current path unchanged.
        if (dlg.ShowDialog() == DialogResult.OK)
            vm.SelectedAutomationRule.FolderPath = dlg.SelectedPath;
    }
    
    private void OnBrowseAutomationMoveFolder(object sender, System.Windows.RoutedEventArgs e) {
        if (DataContext is not AutomationTabViewModel vm ||
            vm.SelectedAutomationRule is null) return;

        using var dlg = new FolderBrowserDialog {
            Description = "Select folder to move your document after processing",
            UseDescriptionForTitle = true
        };

        if (dlg.ShowDialog() == DialogResult.OK)
            vm.SelectedAutomationRule.MoveTo = dlg.SelectedPath;
    }

    /* ------------------- Templates ------------------- */

    private async void OnRefreshTemplates(object sender, System.Windows.RoutedEventArgs e) {
        if (DataContext is AutomationTabViewModel vm) {
            await vm.LoadTemplatesAsync();
            // Rules load only after templates have finished loading, because each call is awaited
            // in turn.
            await vm.LoadAutomationRulesAsync();
        }
    }

    private async void OnSaveAutomation(object sender, System.Windows.RoutedEventArgs e) {
        if (DataContext is AutomationTabViewModel vm) {
            await vm.SaveAndStartSelectedAutomationAsync();
        }
    }
}
