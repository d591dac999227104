/*
 * Contract for folder-watching automation rules. A rule is first mapped from its view model, and
 * from then on it is started, stopped, restarted or removed by its GUID string. The whole set can
 * be saved and later reloaded, and the service is disposable.
 */
using Braravik.Desktop.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Braravik.Desktop.Services
{
    public interface IWatcherService : IDisposable
    {
        Task MapFolderAsync(AutomationRuleViewModel rule);

        Task StartWatchingAsync(string ruleGuid);

        Task StopWatchingAsync(string ruleGuid);

        Task RestartWatcherAsync(string ruleGuid);

        Task RemoveWatcherAsync(string ruleGuid);

        Task SaveWatchersAsync();

        Task LoadPersistedWatchersAsync();

        /// <summary>
        /// The rules now mapped, enabled or not.
        /// </summary>
        IEnumerable<AutomationRuleViewModel> GetRules();
    }
}
