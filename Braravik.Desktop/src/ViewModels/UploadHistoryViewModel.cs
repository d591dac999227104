/*
 * Shows upload history records from UploadHistoryService through a WPF collection view. The view's
 * filter combines a status, a free-text search and an optional date range. Each filter property
 * refreshes the view only when its value changes, so results update as the user types or picks
 * dates. The commands reload the records, refresh the view, or reset every filter.
 */
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;
using Braravik.Desktop.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace Braravik.Desktop.ViewModels
{
    public class UploadHistoryViewModel : BaseViewModel
    {
        private readonly UploadHistoryService _service;

        // SOURCE COLLECTION
        public ObservableCollection<UploadHistoryModel> AllItems { get; }
        /// <summary>
        /// This is the default view of AllItems, so every other binding to AllItems shares this
        /// same filter.
        /// </summary>
        public ICollectionView FilteredItems { get; }

        /// <summary>
        /// "All" means no status filter. Any other value must equal the item's status, ignoring
        /// case.
        /// </summary>
        private string _statusFilter = "All";
        public string StatusFilter
        {
            get => _statusFilter;
            set
            {
                // SetProperty reports whether the value changed, so assigning the same text does
                // not run the filter again.
                if (SetProperty(ref _statusFilter, value))
                    FilteredItems.Refresh();
            }
        }

        private string _search = "";
        public string Search
        {
            get => _search;
            set
            {
                if (SetProperty(ref _search, value))
                    FilteredItems.Refresh();
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                if (SetProperty(ref _startDate, value))
                    FilteredItems.Refresh();
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if (SetProperty(ref _endDate, value))
                    FilteredItems.Refresh();
            }
        }

        // COMMANDS
        public ICommand LoadDocumentsCommand { get; }
        public ICommand ApplyFilterCommand { get; }
        public ICommand ResetFilterCommand { get; }

        public UploadHistoryViewModel(UploadHistoryService service)
        {
            _service = service;

            AllItems = _service.GetAll();
            FilteredItems = CollectionViewSource.GetDefaultView(AllItems);
            // Assigned once. The view then calls FilterHistory for each item on every Refresh.
            FilteredItems.Filter = FilterHistory;

            LoadDocumentsCommand = new RelayCommandHistory(async _ => await RefreshAsync());
            ApplyFilterCommand = new RelayCommandHistory(_ => FilteredItems.Refresh());
            ResetFilterCommand = new RelayCommandHistory(_ => ResetFilters());
        }

        private bool FilterHistory(object obj)
        {
            if (obj is not UploadHistoryModel item)
                return false;

            if (StatusFilter != "All" &&
                !item.Status.Equals(StatusFilter, StringComparison.OrdinalIgnoreCase))
                return false;

            // A blank or whitespace search matches everything. Otherwise the text must appear in
            // the file name or the template name, ignoring case.
            if (!string.IsNullOrWhiteSpace(Search))
            {
                if (!item.FileName.Contains(Search, StringComparison.OrdinalIgnoreCase) &&
                    !item.TemplateName.Contains(Search, StringComparison.OrdinalIgnoreCase))
                    return false;
            }

            // Dates are compared without their time, so both ends are inclusive. An item uploaded
            // late in the evening of EndDate still passes.
            if (StartDate.HasValue && item.UploadedAt.Date < StartDate.Value.Date)
                return false;

            if (EndDate.HasValue && item.UploadedAt.Date > EndDate.Value.Date)
                return false;

            return true;
        }

        public async Task RefreshAsync()
        {
            try
            {
                IsBusy = true;

                // Refills the existing AllItems instead of replacing it, because FilteredItems was
                // built over that instance.
                var list = _service.GetAll();

                AllItems.Clear();
                foreach (var item in list)
                    AllItems.Add(item);

                FilteredItems.Refresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ResetFilters()
        {
            // Each setter already refreshes when its value changes, so a reset can refresh several
            // times. The final call refreshes even when nothing changed.
            StatusFilter = "All";
            Search = "";
            StartDate = null;
            EndDate = null;
            FilteredItems.Refresh();
        }
    }
}
